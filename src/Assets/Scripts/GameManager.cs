/*
 * Runs a two-player card game between the user and the computer on a Unity UI canvas, using a
 * 40-card pool dealt from two parallel prefab arrays. While CanGameBegin is set, Update refreshes
 * the turn and score UI each frame, refills the pool when it runs low and ends the round when a
 * hand is empty; otherwise it calls moveCarte, which picks a computer card by easy or hard rules
 * or draws instead. A played card travels to the table through the moveCarteanim coroutine, whose
 * notyet flag blocks further moves until the card lands and the turn passes to the user. The
 * user's draw button, the suit choice button and the start, level and ad callbacks set the shared
 * turn, penalty and table-requirement state that moveCarte reads. A new round starts in
 * nowWeCanStart or the interstitial-closed handler, which both clear the hands and deal four cards
 * to each side.
 */
using System.Collections.Generic;
using System.Collections;
using UnityEngine;
using UnityEngine.UI;
using GoogleMobileAds.Api;

/// <summary>
/// The tablezone component on table carries the required suit (Requiredtype), the required number
/// (RequiredNumber) and the first-move flag (IsTheStart); both players' moves are matched against
/// these values, and this class rewrites them as cards are played or drawn.
/// </summary>
public class GameManager : singleton<GameManager>
{

    
    [SerializeField]
    private Image youLoseImage;
    [SerializeField]
    private Text youLoseText;
    [SerializeField]
    private Text textInButton;
    public Transform choiceComputer;
    [SerializeField]
    private Image graaVector;
    [SerializeField]
    private Image floussVector;
    [SerializeField]
    private Image sifVector;
    [SerializeField]
    private Image jbnVector;
    public Image imageChoiceComputer;
    public Sprite backOfCard;
    [SerializeField]
    private Button startButton;
    
    public Transform choicePanel;
    public Text scoreUserText;
    public Text selectLevel;
    public Button levelEasy;
    public Button levelHard;
    public Text ScoreComputerText;
    /// <summary>
    /// scoreUser and scoreComputer are incremented in Update when the matching hand empties, and
    /// they carry across rounds because neither reset path clears them.
    /// </summary>
    private int scoreUser;
    private int scoreComputer;
    private int buttonMoveBool = 1;
    /// <summary>
    /// True while the computer may move. moveCarte sets it false when the computer draws, and
    /// moveCarteanim sets it false when a played card lands. OnButtonDistributePressed and
    /// OnChoiceButtonPressed set it back to true.
    /// </summary>
    private bool isComputerTurn = true;
    /// <summary>
    /// Gates the per-frame game loop in Update. The deal paths and OnChoiceButtonPressed set it
    /// true, and it is set false when a round ends so the result is counted once.
    /// </summary>
    private bool CanGameBegin;

    // the current computer list of cards  
    private List<Carte> cartesInComputer = new List<Carte>();

    // the current user list of cards  
    public List<draggble> cartesInUser = new List<draggble>();

    // The maximum number of cards available in the game  
    private int NumberCardsAvailable = 40;

    private int test = 4;

    /// <summary>
    /// isGameHard and isGameEasy are set as an exclusive pair by the level buttons and pick which
    /// branch of moveCarte runs; with neither set, moveCarte can only reach its final draw step.
    /// </summary>
    private bool isGameHard;
    private bool isGameEasy;

    // Hand Script (Inventory)  
    public Transform hand;

    //  target script (will be the playerfield)  
    public Transform table;

    // computer script (will be the enemyfield or a deck)  
    public Transform computer;

    // All possible cards that a user can possess  
    public draggble[] cartesUser;

    // All possible cards that a computer can possess  
    public Carte[] cartesComputer;

    // This is added to cards to be dragged (inventory particular)  
    private tablezone tableZone;

    // This is the Game's distribute button  
    public Button disributeButton;

    // Displays how many cards are available to the players (not already chosen)  
    [SerializeField]
    private Text NumberCardsAvailableLabel;

    // tells which card is selectable (Choses darg randomly)  
    [SerializeField]
    private bool[] isSelectable;

    // holds current true Running Game object.  -----
    public Carte currentCarte;

    // holds current dragged Running Game object  -----
    public draggble currentCarteDraggable;

    // The four type of cards  
    [SerializeField]
    private string[] kindOfCartes;

    /// <summary>
    /// Suit of the last 2 the computer played. moveCarte clears Requiredtype when a 2 is played,
    /// and OnButtonDistributePressed restores this suit once the user has drawn the penalty.
    /// </summary>
    public string oldCarteType = "";

    /// <summary>
    /// Maps a number-plus-suit key, such as "7sif" for Numcarte 7 and Typecarte "sif", to a
    /// computer card's face sprite. distribute captures the face before replacing it with
    /// backOfCard, and moveCarteanim reads it back to reveal the card; the ContainsKey check stops
    /// a second deal of the same card from throwing on Add.
    /// </summary>
    public Dictionary<string, Sprite> cardVectors = new Dictionary<string, Sprite>();

    /// <summary>
    /// moveCarteanim overwrites this on every step from the screen size, so the initial value is
    /// not what the animation uses.
    /// </summary>
    private int speed = 10; // speed of movement of cards  

    /// <summary>
    /// Number of cards the next penalty draw deals. It starts at 1, doubles for each 2 played in a
    /// chain (1, 2, 4, 8), and returns to 1 after the penalty is drawn or a new round is dealt.
    /// </summary>
    public int defit = 1; // hezzany bach takhod cards  

    /// <summary>
    /// Cycles between 1 and 2 on Escape, so alternate presses show and hide the warning image.
    /// </summary>
    private int quitPressed = 1;

    // Les Boolean lntizaa ***

    public bool isCardFound;
    /// <summary>
    /// isCardFound2 marks that the hard level's first pass played a card (a 2 on a 2, or a 7 on a
    /// 7), and isCardFound marks that its preferred-suit pass played one. Both are cleared in
    /// OnButtonDistributePressed.
    /// </summary>
    public bool isCardFound2;

    /// <summary>
    /// computerTakeTwo makes the computer draw defit cards instead of playing anything but a 2.
    /// userTakeTwo, set when the computer plays a 2, makes the user's next draw take defit cards.
    /// </summary>
    public bool computerTakeTwo;
    public bool userTakeTwo;

    /// <summary>
    /// Set when a 7 is played, because that branch removes the card itself; it stops the shared
    /// removal step from removing the same card again and is cleared right after that step.
    /// </summary>
    private bool was7;







    public AudioSource sound;
    public AudioClip cardsound;
    public AudioClip cardDrawsound;
    public AudioClip youWin;
    public AudioClip youLose;
    public AudioClip hez2;
    public AudioClip hez4;
    public AudioClip hez6;
    public AudioClip hez8;

    /// <summary>
    /// Interstitial shown before a new round when one is loaded; its closed event deals the round.
    /// </summary>
    private InterstitialAd interstitial;


    public Image imageScoreUser;
    public Image imageScoreComputer;

    /// <summary>
    /// Shows the pending penalty count while a chain of 2s is running; hidden again when the user
    /// draws it or a round is dealt without an ad.
    /// </summary>
    public Text defitText;




    /// <summary>
    /// True while moveCarteanim is moving a card to the table. moveCarte, the hand-empty checks in
    /// Update and the draw button do nothing while it is set, so no second card starts moving
    /// before the first lands.
    /// </summary>
    private bool notyet = false;

    /// <summary>
    /// Scratch reference reused by distribute to reach a computer card's Image.
    /// </summary>
    private Image image;

    public Image imageComputer;
    public Image imageUser;
    public Image ComputerTurn;
    public Image UserTurn;
    
    /// <summary>
    /// wldLhajSprite is shown as the computer's avatar for the easy level, and lhajSprite for the
    /// hard level.
    /// </summary>
    public Sprite wldLhajSprite;
    public Sprite lhajSprite;
    public Image warning;

    /// <summary>
    /// Lets callers outside this class pause or resume the per-frame game loop in Update.
    /// </summary>
    public bool CanGameBeginGetter
    {
        get { return CanGameBegin; }
        set { CanGameBegin = value; }
    }

    /// <summary>
    /// Lets callers outside this class read or hand over the turn. moveCarteanim also uses it to
    /// pass the turn to the user when a card lands.
    /// </summary>
    public bool IsComputerTurn
    {
        get { return isComputerTurn; }
        set { isComputerTurn = value; }
    }

    
    // make ui elements visible here
    void Start()
    {
        
        // Hides the in-game UI so that only the start button is usable until a level is picked.
        // The ad SDK is initialized and a first interstitial requested here, so one may be ready
        // by the time nowWeCanStart runs.
        warning.gameObject.SetActive(false);
        imageScoreComputer.gameObject.SetActive(false);
        imageScoreUser.gameObject.SetActive(false);
        MobileAds.Initialize("ca-app-pub-XXXXXXXXXXXXXXXX~XXXXXXXXXX");
        requestInts();


        ComputerTurn.gameObject.SetActive(false);
        UserTurn.gameObject.SetActive(false);
        imageComputer.gameObject.SetActive(false);
        imageUser.gameObject.SetActive(false);

        disributeButton.gameObject.SetActive(false);
        ScoreComputerText.gameObject.SetActive(false);
        scoreUserText.gameObject.SetActive(false);
        cardVectors.Clear();
        choiceComputer.gameObject.SetActive(false);
        levelEasy.gameObject.SetActive(false);
        levelHard.gameObject.SetActive(false);
        selectLevel.gameObject.SetActive(false);

        // Cached once here. moveCarte, the draw button and both reset paths read and write the
        // table requirement through this reference, so table must carry a tablezone component
        // before the first frame.
        tableZone = table.GetComponent<tablezone>();
        choicePanel.gameObject.SetActive(false);

        youLoseImage.gameObject.SetActive(false);
        youLoseText.gameObject.SetActive(false);

        textInButton.text = "Start !";
    }
    /// <summary>
    /// Runs the game each frame. Escape toggles the quit warning; then, while CanGameBegin is set,
    /// the loop refreshes the turn and score UI, refills the pool, ends the round on an empty hand,
    /// or gives the computer a chance to move.
    /// </summary>
    private void Update()
    {
        // Escape only shows or hides the warning image; quitting is left to onQuitButtonPressed.
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            if (quitPressed == 1)
            {
                warning.gameObject.SetActive(true);
                quitPressed++;
            }
            else if (quitPressed == 2)
            {
                warning.gameObject.SetActive(false);
                quitPressed = 1;
            }
        }
        // Everything below runs on every frame of a round, so moveCarte is polled continuously and
        // relies on its own isComputerTurn and notyet checks to act at most once per turn.
        if (CanGameBegin)
        {
            
            // The turn indicators follow isComputerTurn, which stays true while a computer card is
            // still moving to the table.
            if (isComputerTurn)
            {
                ComputerTurn.gameObject.SetActive(true);
                UserTurn.gameObject.SetActive(false);
            }
            else
            {

                ComputerTurn.gameObject.SetActive(false);
                UserTurn.gameObject.SetActive(true);
            }

            imageScoreComputer.gameObject.SetActive(true);
            imageScoreUser.gameObject.SetActive(true);
            imageComputer.gameObject.SetActive(true);
            imageUser.gameObject.SetActive(true);

            disributeButton.gameObject.SetActive(true);
            ScoreComputerText.gameObject.SetActive(true);
            scoreUserText.gameObject.SetActive(true);
            Debug.Log("defit " + defit);
            // With one card or none left in the pool, restore9a3a rebuilds it from the cards held
            // in neither hand. For example, 4 cards in the user's hand and 3 in the computer's
            // leave 33 available.
            if (NumberCardsAvailable <= 1)
            {
                restore9a3a();
            }
            

            // The user's hand is checked first, so if both hands are empty in the same frame the
            // user is credited with the win. The !notyet guard waits while a computer card is
            // still in flight.
            if (NumberInUserHand() <= 0 && !notyet)
            {
                // Clearing CanGameBegin stops the loop so the win is counted once; play resumes
                // only after the start button leads to a new deal.
                CanGameBegin = false;

                youLoseImage.gameObject.SetActive(true);
                youLoseText.gameObject.SetActive(true);
                youLoseText.text = "Rak Rbhti !!!";
                ++this.scoreUser;
                sound.PlayOneShot(youWin);
                scoreUserText.text = scoreUser.ToString();
                startButton.gameObject.SetActive(true);
                textInButton.gameObject.SetActive(true);
                textInButton.text = "play again!!";

                return;
            }
            // The computer wins when its hand empties, followed by the same stop-and-restart steps
            // as a user win.
            if (NumberInComputerHand() <= 0 && !notyet)
            {
                CanGameBegin = false;

                youLoseImage.gameObject.SetActive(true);
                youLoseText.gameObject.SetActive(true);
                youLoseText.text = "Rak Khssrti !!!";
                sound.PlayOneShot(youLose);
                ++this.scoreComputer;
                ScoreComputerText.text = scoreComputer.ToString();
                startButton.gameObject.SetActive(true);
                textInButton.gameObject.SetActive(true);
                textInButton.text = "play again!!";

                return;
            }

            // Reached only while both hands still hold cards.
            moveCarte();

        }


    }

    

    /// <summary>
    /// Creates a new interstitial, subscribes the round-start handler to its closed event and
    /// starts loading. It runs at startup and again each time an ad is closed, so the next round
    /// has a new ad object to show.
    /// </summary>
    public void requestInts()
    {
            string adUnitId = "ca-app-pub-XXXXXXXXXXXXXXXX/XXXXXXXXXX";

            interstitial = new InterstitialAd(adUnitId);

            AdRequest request = new AdRequest.Builder().Build();

            interstitial.OnAdClosed += Interstitial_OnAdClosed;

            interstitial.LoadAd(request);
        
    }
    /// <summary>
    /// Deals up to number cards from the pool into panel, whose tag decides the owner. "hand" gives
    /// the user a draggble from cartesUser, and "computer" gives the computer a Carte from
    /// cartesComputer; the same index names the same card in both arrays and in isSelectable. Each
    /// dealt card is marked unselectable and lowers NumberCardsAvailable. If the reroll budget runs
    /// out, dealing stops early without error.
    /// </summary>
    public void distribute(int number, Transform panel)
    {
        for (int i = 0; i < number; i++)
        {
            var size = cartesUser.Length;
            int index = Random.Range(0, size);

            // Rerolls are capped: triesLeft counts down from the array length, and the loop stops
            // once it goes below zero. With 40 slots, that is after 41 rerolls.
            var triesLeft = cartesUser.Length; // check how many cards are available to be picked up
            while (!isSelectable[index])
            { 
                index = Random.Range(0, size);
                triesLeft--;
                if (triesLeft < 0)
                {
                    break;
                }

            }// loop untill we find a card (first parameter) which is not already picked up

            

            // ignore the process if no cards left
            if (triesLeft >= 0)
            {
                // A free index was found. Both prefabs at this index are instantiated, and the tag
                // checks below decide which one goes into a hand.
                sound.PlayOneShot(cardsound);

                draggble carteUser = Instantiate(cartesUser[index]);
                Carte carteComputer = Instantiate(cartesComputer[index]);
                isSelectable[index] = false; // mark this specific card as picked up 
                
                NumberCardsAvailable--;

                NumberCardsAvailableLabel.text = NumberCardsAvailable.ToString(); // refresh the number of available cards


                // +++ Distribute throw the user's hand  ***
                if (panel.tag == "hand")
                {
                    carteUser.transform.SetParent(panel.transform, false);  // displays cards in the user's hand  

                    addInUser(carteUser); // add this dragg in to the list of the in hand Inventory

                }

                // *** Distribute throw the computer's hand
                if (panel.tag == "computer")
                {

                    // The face sprite is saved under its number-plus-suit key before being hidden
                    // behind backOfCard. This way the computer's hand shows card backs, and
                    // moveCarteanim can reveal the face later.
                    image = carteComputer.GetComponent<Image>();
                    if (!cardVectors.ContainsKey(carteComputer.Numcarte.ToString() + carteComputer.Typecarte))
                    {
                        cardVectors.Add(carteComputer.Numcarte.ToString() + carteComputer.Typecarte, image.sprite);
                    }
                    image.sprite = backOfCard;
                    carteComputer.transform.SetParent(panel.transform, false); // displays cards in the computer's hand

                    addInComputer(carteComputer); // add this dragg in to the list of the in hand Inventory

                }
            }
            else
            {
                Debug.Log("size " + triesLeft);

                break;
            }
        }
    }
    public void addInComputer(Carte carte)
    {
        cartesInComputer.Add(carte);
    }

    /// <summary>
    /// List.Remove drops the first matching reference and does nothing if the card is not in the
    /// list.
    /// </summary>
    public void removeFromComputer(Carte carte)
    {
        cartesInComputer.Remove(carte);
    }
    public void addInUser(draggble carte)
    {
        cartesInUser.Add(carte);
    }

    public void removeFromUser(draggble carte)
    {
        cartesInUser.Remove(carte);
    }










    /// <summary>
    /// Picks and starts the computer's move for this frame, using the table requirement read up
    /// front. A card matches when its suit equals the required suit, its number equals the required
    /// number, or the table is at its first move. The easy level plays the first matching card in
    /// hand order. The hard level first tries to answer a 2 with a 2 or a 7 with a 7, then prefers
    /// matching cards of the suit it holds most, then any match. If nothing was played and it is
    /// still the computer's turn, the computer draws.
    /// </summary>
    public void moveCarte()
    {
        // These three values are read once before any move, so the matching below uses the
        // requirement as it stood at the start of the frame, even after a played card rewrites
        // tableZone.
        string requiredCartetype = tableZone.Requiredtype;
        int RequiredCardeNumber = tableZone.RequiredNumber;
        bool isStart = tableZone.IsTheStart;

        Debug.Log("carta lmoujouda hia " + availableCarteType());
        // ********** level facile **** 
        if (isGameEasy)
        {
            // Each removal from cartesInComputer inside these foreach loops is followed by break
            // before the next iteration, which keeps the enumerator from throwing on the changed
            // list.
            foreach (Carte carte in cartesInComputer)
            {
                if (carte != null) // the card must be a real object
                {
                    if ((carte.Typecarte.Equals(requiredCartetype) || carte.Numcarte == RequiredCardeNumber) || isStart)
                    {
                        // Rechecked because moveCarte runs every frame. StartCoroutine runs
                        // moveCarteanim up to its first yield at once, so notyet is already true
                        // when the call returns, and the final draw step below is skipped for this
                        // frame.
                        if (isComputerTurn && !notyet) // double checked (could be non-sense)
                        {
                            // While a penalty is pending, a card other than a 2 cannot be played:
                            // the computer draws defit cards, the penalty resets and the turn
                            // passes to the user.
                            if (computerTakeTwo && carte.Numcarte != 2)
                            {
                                distribute(defit, computer);
                                defit = 1;
                                computerTakeTwo = false;
                                userTakeTwo = false;
                                isComputerTurn = false;
                                break;
                            }
                            StartCoroutine(moveCarteanim(carte));


                            // The requirement is rewritten right after the animation starts, so
                            // the user's next move is matched against this card while it is still
                            // travelling.
                            tableZone.Requiredtype = carte.Typecarte;// refresh the required card (table)
                            tableZone.RequiredNumber = carte.Numcarte; // refresh the required card (table)




                            // A 7 makes the computer set the required suit itself, here at random
                            // from kindOfCartes. The suit's icon prefab is instantiated under
                            // choiceComputer so the user can see the choice;
                            // OnButtonDistributePressed destroys it.
                            if (carte.Numcarte == 7)
                            {
                                was7 = true;
                                removeFromComputer(carte);
                                int ind = Random.Range(0, kindOfCartes.Length);
                                tableZone.Requiredtype = kindOfCartes[ind];// refresh the required card (table)

                                choiceComputer.gameObject.SetActive(true);



                                // A suit outside the four listed cases still becomes Requiredtype
                                // but shows no icon.
                                switch (tableZone.Requiredtype)
                                {
                                    case "flouss":
                                        imageChoiceComputer = Instantiate(floussVector);
                                        imageChoiceComputer.transform.SetParent(choiceComputer.transform, false);
                                        break;
                                    case "jbn":
                                        imageChoiceComputer = Instantiate(jbnVector);
                                        imageChoiceComputer.transform.SetParent(choiceComputer.transform, false);
                                        break;
                                    case "sif":
                                        imageChoiceComputer = Instantiate(sifVector);
                                        imageChoiceComputer.transform.SetParent(choiceComputer.transform, false);
                                        break; 
                                    case "graa":
                                        imageChoiceComputer = Instantiate(graaVector);
                                        imageChoiceComputer.transform.SetParent(choiceComputer.transform, false);
                                        break;
                                    default:
                                        break;
                                }

                            }

                           
                            // Any play ends the first-move state, after which cards must match by
                            // suit or number.
                            tableZone.IsTheStart = false;

                            if (!was7)
                            {
                                removeFromComputer(carte);

                            }

                            was7 = false;

                            // A 2 starts or extends a penalty chain. Its suit is kept in
                            // oldCarteType and Requiredtype is cleared; defit doubles (1 to 2, 2
                            // to 4, 4 to 8) and plays the sound listed for the new value.
                            // userTakeTwo then makes the user's next draw take defit cards.
                            if (carte.Numcarte == 2)
                            {
                                oldCarteType = carte.Typecarte;
                                tableZone.Requiredtype = "";


                                defit *= 2;

                                switch (defit)
                                {
                                    case 2:
                                        sound.PlayOneShot(hez2);
                                        break;
                                    case 4:
                                        sound.PlayOneShot(hez4);
                                        break;
                                    case 6:
                                        sound.PlayOneShot(hez6);
                                        break;
                                    case 8:
                                        sound.PlayOneShot(hez8);
                                        break;
                                    default:
                                        break;
                                }
                                defitText.gameObject.SetActive(true);
                                defitText.text = defit.ToString();
                                userTakeTwo = true;
                                computerTakeTwo = false;
                            }
                            // Stops at the first played card, so the computer makes one move per
                            // turn.
                            break;
                        }
                    }
                }
            }

        }

        //********** level Lhajja** 


        if (isGameHard)
        {
            // Hard level, first pass. When a 2 is on the table, the first 2 in hand is stacked on
            // it regardless of suit and without checking computerTakeTwo, so the chain is extended
            // instead of drawn.
            if (RequiredCardeNumber == 2 && !isStart)
            {
                foreach (Carte carte in cartesInComputer)
                {
                    if (carte != null)
                    {
                        if (isComputerTurn && carte.Numcarte == 2 && !notyet)
                        {
                            isCardFound2 = true;

                            StartCoroutine(moveCarteanim(carte));

                        
                            // Only RequiredNumber is refreshed. Requiredtype is cleared below, so
                            // the suit of this 2 survives only in oldCarteType.
                            tableZone.RequiredNumber = carte.Numcarte;
                            defit *= 2;

                            switch (defit)
                            {
                                case 2:
                                    sound.PlayOneShot(hez2);
                                    break;
                                case 4:
                                    sound.PlayOneShot(hez4);
                                    break;
                                case 6:
                                    sound.PlayOneShot(hez6);
                                    break;
                                case 8:
                                    sound.PlayOneShot(hez8);
                                    break;
                                default:
                                    break;
                            }
                            defitText.gameObject.SetActive(true);
                            defitText.text = defit.ToString();
                            tableZone.IsTheStart = false;

                            removeFromComputer(carte);

                            oldCarteType = carte.Typecarte;
                            tableZone.Requiredtype = "";
                            userTakeTwo = true;
                            computerTakeTwo = false;


                            break;
                        }
                    }

                }

            }
            else if (RequiredCardeNumber == 7 && !isStart)
            {
                // With a 7 on the table, the first 7 in hand is played on it, unless a penalty is
                // pending; in that case the computer draws defit cards and the turn passes.
                foreach (Carte carte in cartesInComputer)
                {
                    if (carte != null)
                    {
                        if (isComputerTurn && carte.Numcarte == 7 && !notyet)
                        {

                            if (computerTakeTwo)
                            {
                                distribute(defit, computer);
                                defit = 1;
                                computerTakeTwo = false;
                                userTakeTwo = false;
                                isComputerTurn = false;
                                break;
                            }
                            isCardFound2 = true;

                            StartCoroutine(moveCarteanim(carte));

                            tableZone.Requiredtype = carte.Typecarte;// refresh the required card (table)
                            tableZone.RequiredNumber = carte.Numcarte; // refresh the required card (table)

                            removeFromComputer(carte);
                            // The card is removed first, so the new suit is the one the computer
                            // holds most of among its remaining cards, not a random one as on the
                            // easy level.
                            tableZone.Requiredtype = availableCarteType();

                            choiceComputer.gameObject.SetActive(true);



                            switch (tableZone.Requiredtype)
                            {
                                case "flouss":
                                    imageChoiceComputer = Instantiate(floussVector);
                                    imageChoiceComputer.transform.SetParent(choiceComputer.transform, false);
                                    break;
                                case "jbn":
                                    imageChoiceComputer = Instantiate(jbnVector);
                                    imageChoiceComputer.transform.SetParent(choiceComputer.transform, false);
                                    break;
                                case "sif":
                                    imageChoiceComputer = Instantiate(sifVector);
                                    imageChoiceComputer.transform.SetParent(choiceComputer.transform, false);
                                    break;
                                case "graa":
                                    imageChoiceComputer = Instantiate(graaVector);
                                    imageChoiceComputer.transform.SetParent(choiceComputer.transform, false);
                                    break;
                                default:
                                    break;
                            }

                            tableZone.IsTheStart = false;
                            break;

                        }
                    }
                }
            }
                // Sits outside the if/else-if above, so it runs on each hard-level frame. It is
                // skipped when the first pass has played a card; isCardFound2 stays set until
                // OnButtonDistributePressed clears it.
                if (!isCardFound2)
                {
                    foreach (Carte carte in cartesInComputer)
                    {
                        if (carte != null) // the card must be a real object
                        {
                            if ((carte.Typecarte.Equals(requiredCartetype) || carte.Numcarte == RequiredCardeNumber) || isStart)
                            {

                                // Second pass: only matching cards of the suit the computer holds
                                // most are played, and availableCarteType is recomputed for each
                                // card. For example, with two sif cards and one jbn card in hand,
                                // only a matching sif card can be played here.
                                if (isComputerTurn && carte.Typecarte.Equals(availableCarteType()) && !notyet)// double checked (could be non-sense)
                                {
                                    if (computerTakeTwo && carte.Numcarte != 2)
                                    {
                                        distribute(defit, computer);
                                        defit = 1;
                                        computerTakeTwo = false;
                                        userTakeTwo = false;
                                        isComputerTurn = false;
                                        break;
                                    }
                                    isCardFound = true;

                                    StartCoroutine(moveCarteanim(carte));

                                    tableZone.Requiredtype = carte.Typecarte;// refresh the required card (table)
                                    tableZone.RequiredNumber = carte.Numcarte; // refresh the required card (table)


                                    if (carte.Numcarte == 7)
                                    {
                                        was7 = true;

                                        removeFromComputer(carte);
                                        tableZone.Requiredtype = availableCarteType();
                                        choiceComputer.gameObject.SetActive(true);



                                        switch (tableZone.Requiredtype)
                                        {
                                            case "flouss":
                                                imageChoiceComputer = Instantiate(floussVector);
                                                imageChoiceComputer.transform.SetParent(choiceComputer.transform, false);
                                                break;
                                            case "jbn":
                                                imageChoiceComputer = Instantiate(jbnVector);
                                                imageChoiceComputer.transform.SetParent(choiceComputer.transform, false);
                                                break;
                                            case "sif":
                                                imageChoiceComputer = Instantiate(sifVector);
                                                imageChoiceComputer.transform.SetParent(choiceComputer.transform, false);
                                                break;
                                            case "graa":
                                                imageChoiceComputer = Instantiate(graaVector);
                                                imageChoiceComputer.transform.SetParent(choiceComputer.transform, false);
                                                break;
                                            default:
                                                break;
                                        }
                                    }

 
                                    tableZone.IsTheStart = false;

                                    if (!was7)
                                    {
                                        removeFromComputer(carte);

                                    }

                                    was7 = false;


                                    if (carte.Numcarte == 2)
                                    {

                                        oldCarteType = carte.Typecarte;
                                        tableZone.Requiredtype = "";


                                        defit *= 2;

                                        switch (defit)
                                        {
                                            case 2:
                                                sound.PlayOneShot(hez2);
                                                break;
                                            case 4:
                                                sound.PlayOneShot(hez4);
                                                break;
                                            case 6:
                                                sound.PlayOneShot(hez6);
                                                break;
                                            case 8:
                                                sound.PlayOneShot(hez8);
                                                break;
                                            default:
                                                break;
                                        }
                                        defitText.gameObject.SetActive(true);
                                
                                        defitText.text = defit.ToString();
                                        userTakeTwo = true;
                                        computerTakeTwo = false;

                                    }

                                    break;
                                }
                            }
                        }
                    }
                }
                // Third pass, for when the preferred-suit pass played nothing. It plays the first
                // matching card of any suit, with the same 7, 2 and penalty handling as the easy
                // level, except that a 7's suit comes from availableCarteType.
                if (!isCardFound)
                {
                    foreach (Carte carte in cartesInComputer)
                    {
                        if (carte != null) // the card must be a real object
                        {
                            if ((carte.Typecarte.Equals(requiredCartetype) || carte.Numcarte == RequiredCardeNumber) || isStart) 
                            {
                                if (isComputerTurn && !notyet)// double checked (could be non-sense)
                                {
                                    if (computerTakeTwo && carte.Numcarte != 2)
                                    {
                                        distribute(defit, computer);
                                        defit = 1;
                                        computerTakeTwo = false;
                                        userTakeTwo = false;
                                        isComputerTurn = false;
                                        break;
                                    }

                                    StartCoroutine(moveCarteanim(carte));

                                    tableZone.Requiredtype = carte.Typecarte;// refresh the required card (table)
                                    tableZone.RequiredNumber = carte.Numcarte; // refresh the required card (table)





                                    if (carte.Numcarte == 7)
                                    {
                                        was7 = true;
                                        removeFromComputer(carte);
                                        tableZone.Requiredtype = availableCarteType();
                                        choiceComputer.gameObject.SetActive(true);



                                        switch (tableZone.Requiredtype)
                                        {
                                            case "flouss":
                                                imageChoiceComputer = Instantiate(floussVector);
                                                imageChoiceComputer.transform.SetParent(choiceComputer.transform, false);
                                                break;
                                            case "jbn":
                                                imageChoiceComputer = Instantiate(jbnVector);
                                                imageChoiceComputer.transform.SetParent(choiceComputer.transform, false);
                                                break;
                                            case "sif":
                                                imageChoiceComputer = Instantiate(sifVector);
                                                imageChoiceComputer.transform.SetParent(choiceComputer.transform, false);
                                                break;
                                            case "graa":
                                                imageChoiceComputer = Instantiate(graaVector);
                                                imageChoiceComputer.transform.SetParent(choiceComputer.transform, false);
                                                break;
                                            default:
                                                break;
                                        }

                                    }


                                   
                                    tableZone.IsTheStart = false;

                                    if (!was7)
                                    {
                                        removeFromComputer(carte);

                                    }

                                    was7 = false;

                                    if (carte.Numcarte == 2)
                                    {
                                        oldCarteType = carte.Typecarte;
                                        tableZone.Requiredtype = "";


                                        defit *= 2;

                                        switch (defit)
                                        {
                                            case 2:
                                                sound.PlayOneShot(hez2);
                                                break;
                                            case 4:
                                                sound.PlayOneShot(hez4);
                                                break;
                                            case 6:
                                                sound.PlayOneShot(hez6);
                                                break;
                                            case 8:
                                                sound.PlayOneShot(hez8);
                                                break;
                                            default:
                                                break;
                                        }
                                        defitText.gameObject.SetActive(true);
                                    
                                        defitText.text = defit.ToString();
                                        userTakeTwo = true;
                                        computerTakeTwo = false;
                                    }
                                    break;
                                }
                            }
                        }
                    }
                }
        }

        // Still the computer's turn with notyet clear means no card was played this frame. A
        // pending penalty draws defit cards, otherwise one card is drawn, and either way the turn
        // passes to the user.
        if (isComputerTurn && !notyet) // the computer found no card to play
        {
            if (computerTakeTwo)
            {
                distribute(defit, computer);
                defit = 1;
                isComputerTurn = false;
                userTakeTwo = false;
                computerTakeTwo = false;
            }
            else
            {
                isComputerTurn = false;
                distribute(1, computer);
            }
        }
    }

    /// <summary>
    /// Moves the card one step toward the table, waits 0.03 s, then starts a new copy of itself
    /// until the card reaches the table's position. On arrival it destroys the previous top card,
    /// parents this card under table, and hands the turn to the user by clearing notyet and
    /// IsComputerTurn.
    /// </summary>
    private IEnumerator moveCarteanim(Carte carte) // move the card we select towards the target
    {
        notyet = true;

        // The card must have been dealt to the computer through distribute, so that its
        // number-plus-suit key is present in cardVectors.
        carte.GetComponent<Image>().sprite = cardVectors[carte.Numcarte.ToString() + carte.Typecarte];

        // Lifting the card to table's parent takes it out of the computer's hand panel, so it can
        // be positioned freely while it moves.
        carte.transform.parent = table.transform.parent;

        // the step size depends on the screen resolution  
        if (Screen.width <= 800 && Screen.height <= 480)
        {
            // The bands are tested in order, and each size takes the first one it fits. For
            // example, 1280x720 gives 15; 2160x1080 fails the 1920-width test and gives 25;
            // 2560x1440 reaches the last branch for 30. Any size failing the 1920x1080 test meets
            // the last condition, so speed is set on every step.
            speed = 10;
        }
        else if (Screen.width <= 1280 && Screen.height <= 720)
        {
            speed = 15;
        }
        else if (Screen.width <= 1920 && Screen.height <= 1080)
        {
            speed = 20;
        }
        else if (Screen.width <= 2160 && Screen.height <= 1080)
        {
            speed = 25;
        }
        else if (Screen.width > 1920 || Screen.height > 1080)
        {
            speed = 30;
        }


        // MoveTowards moves at most speed units and lands exactly on the target when the card is
        // closer than that, which lets the position test below end the movement.
        carte.transform.position = Vector2.MoveTowards(carte.transform.position, table.transform.position, speed);


        yield return new WaitForSeconds(0.03f); // an update every 0.03 second

        // Each unfinished step starts a new coroutine instead of looping, so there is one chain of
        // short coroutines per moving card.
        if (carte.transform.position != table.transform.position)
        {
            StartCoroutine(moveCarteanim(carte));
        }
        else
        {
            sound.PlayOneShot(cardDrawsound);

            // The card already on the table, whether the computer's (currentCarte) or the user's
            // (currentCarteDraggable), is destroyed, so the arriving card replaces it.
            if (currentCarte != null) // destroy any card if there is one
            {
                Destroy(currentCarte.gameObject);
            }

            if (currentCarteDraggable != null)
            {
                Destroy(currentCarteDraggable.gameObject);
            }


            currentCarte = carte; // assing the new card after it moved
            // worldPositionStays false places the card by its local coordinates under table.
            carte.transform.SetParent(table.transform, false);

            notyet = false;

            IsComputerTurn = false; // concede the game to the user
        }

    }











    // Returns the number of cards that the user has in his/her hand  
    public int NumberInUserHand()
    {
        // Update ends the round when either of these counts reaches zero.
        return cartesInUser.Count;
    }

    // Returns the number of cards that the computer has in his/her hand  
    public int NumberInComputerHand()
    {
        return cartesInComputer.Count;
    }

    // This will be tied to the game 'distribute' Button  
    public void OnButtonDistributePressed()
    {
        if (!notyet) // be patient wait until your pc do its stuff alone
        {
            // With a 2 chain pending, the user draws defit cards at once, and the suit of the last
            // 2 is restored as the requirement because playing the 2 cleared it. Otherwise the
            // user draws a single card.
            if (userTakeTwo)
            {
                distribute(defit, hand); // distribute along with the defit-card
                tableZone.Requiredtype = oldCarteType; // display again the real type required by the computer is not the old type one distributed yours
                defitText.gameObject.SetActive(false);
                defit = 1;
                userTakeTwo = false;
                computerTakeTwo = false;
            }
            else
            {
                distribute(1, hand);
            }
            

            // Removes the icon of the computer's suit choice from its last 7, if there is one,
            // since the turn moves on.
            if (this.imageChoiceComputer != null)
            {
                Destroy(imageChoiceComputer.gameObject); // destroy the support that explain the choice (if there is any)
            }

            choiceComputer.gameObject.SetActive(false);

            // The hard level's pass flags are cleared so its passes start fresh on the computer's
            // next turn, which this draw hands over.
            isCardFound = false;
            isCardFound2 = false;
            isComputerTurn = true; // the computer is allowed to play

        }

    }








    // Restore the 9a3a in case if we run out of cards  
    public void restore9a3a()
    {
        // Rebuilds the pool. Every slot is first marked free with the count back at 40; then each
        // slot whose prefab matches a card in either hand by number and suit is marked taken and
        // subtracted. For example, 5 user cards and 2 computer cards leave 33. The three arrays
        // are indexed together, so cartesUser and cartesComputer must be at least as long as
        // isSelectable.
        for (int i = 0; i < isSelectable.Length; i++)
        {
            isSelectable[i] = true;
            NumberCardsAvailable = 40;
        }
        for (int i = 0; i < isSelectable.Length; i++)
        {
            foreach (draggble carte in cartesInUser)
            {
                if (carte.Numcarte == cartesUser[i].Numcarte && carte.Typecarte.Equals(cartesUser[i].Typecarte))
                {
                    isSelectable[i] = false;
                    NumberCardsAvailable--;
                }

            }
        }
        for (int i = 0; i < isSelectable.Length; i++)
        {
            foreach (Carte carte in cartesInComputer)
            {
                if (carte.Numcarte == cartesComputer[i].Numcarte && carte.Typecarte.Equals(cartesComputer[i].Typecarte))
                {
                    isSelectable[i] = false;
                    NumberCardsAvailable--;
                }


            }

        }
    }




    // start button
    public void OnStartButtonPressd()
    {

        // First step of starting a round: hides the result screen and the start button and shows
        // the level choice, whose buttons lead to nowWeCanStart.
        imageScoreComputer.gameObject.SetActive(false);
        imageScoreUser.gameObject.SetActive(false);
        youLoseImage.gameObject.SetActive(false);
        youLoseText.gameObject.SetActive(false);
        textInButton.gameObject.SetActive(false);
        startButton.gameObject.SetActive(false);
        selectLevel.gameObject.SetActive(true);
        levelEasy.gameObject.SetActive(true);
        levelHard.gameObject.SetActive(true);
        
    }



    // This will be tied to the Choices of the 7 waraqa directions
    public void OnChoiceButtonPressed(string choice)
    {

        tableZone.Requiredtype = choice; // the card check the card type since the 7 as a number is like empty ''      

        // Hides the suit choice, gives the move to the computer and turns the per-frame loop back
        // on through CanGameBegin.
        choicePanel.gameObject.SetActive(false);
        isComputerTurn = true;
        CanGameBegin = true;

    }



    /// <summary>
    /// Returns the suit the computer holds most of. Ties go to the earliest of flouss, jbn, sif and
    /// graa, so counts of 1, 2, 2 and 0 give "jbn", and an empty hand gives "flouss". Cards of any
    /// other suit are not counted.
    /// </summary>
    public string availableCarteType()
    {
        int flouss = 0;
        int jbn = 0;
        int sif = 0;
        int graa = 0;
        foreach (Carte carte in cartesInComputer)
        {
            switch (carte.Typecarte)
            {
                case "flouss":
                    flouss++;
                    break;
                case "jbn":
                    jbn++;
                    break;
                case "sif":
                    sif++;
                    break;
                case "graa":
                    graa++;
                    break;

            }
        }
        if (flouss >= jbn && flouss >= sif && flouss >= graa)
        {

            return "flouss";
        }
        if (jbn >= flouss && jbn >= sif && jbn >= graa)
        {

            return "jbn";
        }

        if (sif >= jbn && sif >= flouss && sif >= graa)
        {

            return "sif";
        }
        if (graa >= jbn && graa >= sif && graa >= flouss)
        {

            return "graa";
        }

        return "flouss";
    }


    /// <summary>
    /// The hard and easy buttons differ only in the avatar and the level flag they set; both hide
    /// the level choice and start a round through nowWeCanStart.
    /// </summary>
    public void onHardLevelButtonPressed()
    {
        imageComputer.sprite = lhajSprite;
        isGameHard = true;
        isGameEasy = false;
        selectLevel.gameObject.SetActive(false);
        levelEasy.gameObject.SetActive(false);
        levelHard.gameObject.SetActive(false);

        nowWeCanStart();
       
    }

    public void onEasyLevelButtonPressed()
    {
        imageComputer.sprite = wldLhajSprite;
        isGameEasy = true;
        isGameHard = false;
        selectLevel.gameObject.SetActive(false);
        levelEasy.gameObject.SetActive(false);
        levelHard.gameObject.SetActive(false);

        nowWeCanStart();

    }


    //************ admob functions ---

    void Interstitial_OnAdClosed(object sender, System.EventArgs e)
    {
        // A new ad is requested at once so the next round can show one. The round is then reset
        // and dealt in the same way as the no-ad branch of nowWeCanStart.
        requestInts();

        for (int i = 0; i < isSelectable.Length; i++)
        {
            isSelectable[i] = true;
            NumberCardsAvailable = 40;
        }


        foreach (Carte carte in cartesInComputer)
        {
            Destroy(carte.gameObject);
        }

        foreach (draggble carte in cartesInUser)
        {
            Destroy(carte.gameObject);
        }

        if (currentCarte != null) // destroy any card if there is one
        {
            Destroy(currentCarte.gameObject);
        }

        if (currentCarteDraggable != null)
        {
            Destroy(currentCarteDraggable.gameObject);
        }

        // The lists are cleared after their card objects are destroyed, so the hand counts read by
        // Update start from zero before the deal.
        cartesInComputer.Clear();
        cartesInUser.Clear();

        defit = 1;
        // Resets the table to its first-move state, in which moveCarte accepts any card.
        tableZone.IsTheStart = true;
        tableZone.RequiredNumber = 0;
        tableZone.Requiredtype = null;
       
        // Four cards go to the user, then four to the computer, leaving 32 in the pool when
        // distribute finds a free card each time.
        distribute(4, hand);
        distribute(4, computer);
        NumberCardsAvailableLabel.text = NumberCardsAvailable.ToString();
        // Turns the per-frame loop back on for the new round.
        CanGameBegin = true;
    }

    /// <summary>
    /// Starts a round. If an interstitial is loaded, it is shown and the round is dealt from its
    /// closed handler. Otherwise the hands, table, penalty and pool are reset here and four cards
    /// are dealt to each side.
    /// </summary>
    public void nowWeCanStart()
    {
        if (interstitial.IsLoaded())// there is an ad
        {
            interstitial.Show();
        }
        else // there is no ad
        {
            // Frees every slot; NumberCardsAvailable goes back to 40 whatever the length of
            // isSelectable.
            for (int i = 0; i < isSelectable.Length; i++)
            {
                isSelectable[i] = true;
                NumberCardsAvailable = 40;
            }


            // Hand cards and the last card on the table are destroyed before the lists are
            // cleared, so nothing from the previous round stays on screen.
            foreach (Carte carte in cartesInComputer)
            {
                Destroy(carte.gameObject);
            }

            foreach (draggble carte in cartesInUser)
            {
                Destroy(carte.gameObject);
            }

            if (currentCarte != null) // destroy any card if there is one
            {
                Destroy(currentCarte.gameObject);
            }

            if (currentCarteDraggable != null)
            {
                Destroy(currentCarteDraggable.gameObject);
            }

            cartesInComputer.Clear();
            cartesInUser.Clear();

            defitText.gameObject.SetActive(false);
            warning.gameObject.SetActive(false);
            defit = 1;
            // Same table reset as after an ad: first-move state, with no required number or suit.
            tableZone.IsTheStart = true;
            tableZone.RequiredNumber = 0;
            tableZone.Requiredtype = null;
           
            distribute(4, hand);
            distribute(4, computer);
            NumberCardsAvailableLabel.text = NumberCardsAvailable.ToString();
            CanGameBegin = true;
        }
    }

    public void onQuitButtonPressed()
    {
        // Application.Quit closes a built player and is ignored when running in the Unity editor.
        Application.Quit();
    }
}
