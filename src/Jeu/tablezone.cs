/*
 * Accepts a player's card dropped on the table only if it is draggable, it is the player's turn
 * with play open, and the card shares the type or number of the last card played, unless the table
 * is at its start. An accepted card replaces what lay on the table, becomes the new requirement
 * and clears the computer's choice. A 2 doubles the penalty and sets the computer to take it, a 7
 * opens the type choice, and any other card hands the turn to the computer.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class tablezone : MonoBehaviour, IDropHandler{

    /// <summary>
    /// The last card played; the properties below also let other code set it.
    /// </summary>
    private string requiredtype;
    private int requiredNumber;
    private bool isTheStart;

    public string Requiredtype { get { return requiredtype; } set { requiredtype = value; } }

    public int RequiredNumber { get { return requiredNumber; } set { requiredNumber = value; } }

    public bool IsTheStart { get { return isTheStart; } set { isTheStart = value; } }

    public void OnDrop(PointerEventData pointer){
        draggble drag = pointer.pointerDrag.GetComponent<draggble>();
        GameManager game = singleton<GameManager>.Instance;

        // E.g. with a 5 of sif required, a 5 of any type or any sif card passes; a rejected drop
        // changes nothing here.
        if(drag != null && drag.isDraggable && !game.IsComputerTurn && game.CanGameBeginGetter
            && (drag.Typecarte.Equals(requiredtype) || drag.Numcarte == requiredNumber || isTheStart))
        {
            drag.parentToreturn = this.transform;
            // Cleared so the card, now on the table, cannot be dragged again.
            drag.isDraggable = false;

            if (game.currentCarte != null) // the card that was on the table
            {
                Destroy(game.currentCarte.gameObject);
            }
            if (game.currentCarteDraggable != null)
            {
                Destroy(game.currentCarteDraggable.gameObject);
            }
            game.currentCarteDraggable = drag;
            game.removeFromUser(drag);

            requiredtype = drag.Typecarte;
            requiredNumber = drag.Numcarte;
            // From now on a drop must match this card.
            isTheStart = false;

            if (game.imageChoiceComputer != null) // the computer's 7 choice is answered
            {
                Destroy(game.imageChoiceComputer.gameObject);
            }
            game.choiceComputer.gameObject.SetActive(false);
            game.isCardFound = false;
            game.isCardFound2 = false;
            game.sound.PlayOneShot(game.cardDrawsound);

            if (drag.Numcarte == 2) // the computer takes the defit unless it answers with a 2
            {
                // Each 2 doubles the penalty, e.g. 2 becomes 4.
                game.defit *= 2;
                game.defitText.gameObject.SetActive(true);
                game.defitText.text = game.defit.ToString();
                game.computerTakeTwo = true;
                game.userTakeTwo = false;
            }

            if (drag.Numcarte == 7) // wait for the user's choice of type
            {
                game.choicePanel.gameObject.SetActive(true);
                // Closing play also blocks further drops, through the check above, while the panel
                // is open.
                game.CanGameBeginGetter = false;
            }
            else
            {
                game.IsComputerTurn = true;
            }
        }
    }
}
