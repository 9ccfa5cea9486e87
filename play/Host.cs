// The console host: does Unity's part for the game. It builds in code the scene that Unity would load (art is
// blank: a sprite is only a name), runs the frames on its own clock, passes the player's clicks and drags, and
// shows the screen as text.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Text;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class Host
{
    /// <summary>
    /// Each Frame advances the stub clock by this much, so a WaitForSeconds(1) in a routine resumes
    /// after about 60 frames.
    /// </summary>
    private const float FrameTime = 1f / 60;
    private readonly GameObject canvas = new GameObject("Canvas");
    /// <summary>
    /// Keyed by the command the player types, such as "choose sif"; a second button with the same
    /// command would replace the first.
    /// </summary>
    private readonly Dictionary<string, Button> buttons = new Dictionary<string, Button>();
    public readonly GameManager game;

    public Host()
    {
        // Set before the GameManager is added, because adding a component runs its Awake at once,
        // and anything it reads there already sees an 800 by 480 screen.
        Screen.width = 800;
        Screen.height = 480;
        game = new GameObject("GameManager").AddComponent<GameManager>();
        game.sound = game.gameObject.AddComponent<AudioSource>();
        // Each clip goes into the GameManager field of the same name, and that name is what
        // PlayOneShot prints.
        foreach (string clip in new[] { "cardsound", "cardDrawsound", "youWin", "youLose", "hez2", "hez4", "hez6", "hez8" })
        {
            Set(clip, new AudioClip { name = clip });
        }

        string[] kinds = { "flouss", "jbn", "sif", "graa" };
        Set("kindOfCartes", kinds);
        // One flag per card: 4 kinds times the 10 numbers below make 40.
        Set("isSelectable", Enumerable.Repeat(true, 40).ToArray());
        List<draggble> cartesUser = new List<draggble>();
        List<Carte> cartesComputer = new List<Carte>();
        // Both decks are built in the same order, 1 flouss first and 12 graa last, so index i
        // names the same face in each.
        foreach (string kind in kinds)
        {
            // With no parent, these suit images lie outside the Canvas: Show never prints them and
            // the frames never reach them.
            AddImage("suit", null, kind + "Vector", kind);
            foreach (int number in new[] { 1, 2, 3, 4, 5, 6, 7, 10, 11, 12 })
            {
                cartesUser.Add(Card<draggble>(number, kind));
                cartesComputer.Add(Card<Carte>(number, kind));
            }
        }
        game.cartesUser = cartesUser.ToArray();
        game.cartesComputer = cartesComputer.ToArray();
        game.backOfCard = new Sprite { name = "back" };
        game.wldLhajSprite = new Sprite { name = "wld lhaj" };
        game.lhajSprite = new Sprite { name = "lhaj" };

        // The pile label starts at the full deck of 40.
        AddText("pile", canvas, "NumberCardsAvailableLabel", "40");
        AddText("select level", canvas, "selectLevel", "Choose your opponent");
        AddButton("easy", canvas, "levelEasy", "wld lhaj", game.onEasyLevelButtonPressed);
        AddButton("hard", canvas, "levelHard", "lhaj", game.onHardLevelButtonPressed);
        // The start button's label is its own child Text, kept in textInButton and empty until the
        // game fills it.
        AddText("start text", AddButton("start", canvas, "startButton", null, game.OnStartButtonPressd).gameObject, "textInButton", "");
        AddImage("result", canvas, "youLoseImage", null);
        AddText("result text", canvas, "youLoseText", "");
        AddImage("opponent", canvas, "imageComputer", null);
        AddImage("computer's score", canvas, "imageScoreComputer", null);
        AddText("computer's points", canvas, "ScoreComputerText", "0");
        AddImage("computer's turn", canvas, "ComputerTurn", null);
        Node("computer's choice", canvas, "choiceComputer");

        // The board only groups the zones; each zone's position is set before its content is
        // parented, so the content takes it, e.g. the hand lies at (400, 80, 0), which is where a
        // drag onto it points.
        GameObject board = Node("board", canvas, null);
        Node("computer", Zone(board, "computer zone", 400), "computer").tag = "computer";
        Node("table", Zone(board, "table zone", 240), "table").AddComponent<tablezone>();
        GameObject hand = Node("hand", Zone(board, "hand zone", 80), "hand");
        hand.tag = "hand";
        hand.AddComponent<DropZone>();

        // The penalty text stays hidden until a 2 is played on the table.
        AddText("penalty", canvas, "defitText", "").gameObject.SetActive(false);
        AddImage("you", canvas, "imageUser", null);
        AddImage("your score", canvas, "imageScoreUser", null);
        AddText("your points", canvas, "scoreUserText", "0");
        AddImage("your turn", canvas, "UserTurn", null);
        AddButton("draw", canvas, "disributeButton", "Draw", game.OnButtonDistributePressed);
        GameObject choicePanel = Node("choose a type", canvas, "choicePanel");
        foreach (string kind in kinds)
        {
            // The foreach variable is fresh in each pass, so each button passes its own kind.
            AddButton("choose " + kind, choicePanel, null, null, () => game.OnChoiceButtonPressed(kind));
        }
        // The quit button lives inside the warning image, so Do can press it only while that image
        // is active.
        AddButton("quit", AddImage("quit hezz?", canvas, "warning", null).gameObject, null, "Quit", game.onQuitButtonPressed);
    }

    public static FieldInfo Field(Type type, string name)
    {
        // Non-public fields are included so private ones can be set as the inspector would; a name
        // with no such field gives null, and SetValue then throws NullReferenceException.
        return type.GetField(name, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
    }

    // what the inspector does: gives the GameManager's field its value
    private void Set(string field, object value)
    {
        Field(typeof(GameManager), field).SetValue(game, value);
    }

    private GameObject Node(string name, GameObject parent, string field)
    {
        GameObject node = new GameObject(name);
        // Passing false makes the node take its parent's position; a null parent leaves it a root
        // that neither the frames nor Show reach.
        node.transform.SetParent(parent?.transform, false);
        if (field != null)
        {
            Set(field, node.transform);
        }
        return node;
    }

    private GameObject Zone(GameObject board, string name, float y)
    {
        GameObject zone = Node(name, board, null);
        zone.transform.position = new Vector3(400, y, 0);
        return zone;
    }

    private Text AddText(string name, GameObject parent, string field, string text)
    {
        Text label = Node(name, parent, null).AddComponent<Text>();
        label.text = text;
        Set(field, label);
        return label;
    }

    private Image AddImage(string name, GameObject parent, string field, string sprite)
    {
        Image image = Node(name, parent, null).AddComponent<Image>();
        // A null sprite leaves nothing after the name on the screen.
        image.sprite = sprite == null ? null : new Sprite { name = sprite };
        Set(field, image);
        return image;
    }

    private Button AddButton(string command, GameObject parent, string field, string text, Action onClick)
    {
        GameObject node = Node(command, parent, null);
        Button button = node.AddComponent<Button>();
        button.onClick = onClick;
        if (text != null)
        {
            node.AddComponent<Text>().text = text;
        }
        if (field != null)
        {
            Set(field, button);
        }
        // Registered even without a field, which is how the suit-choice buttons become commands.
        buttons[command] = button;
        return button;
    }

    // a card prefab, its sprite named by its face
    private static T Card<T>(int number, string kind) where T : MonoBehaviour, new()
    {
        GameObject card = new GameObject("card");
        T script = card.AddComponent<T>();
        // The card's face is set by reflection, as a prefab's inspector would set it.
        Field(typeof(T), "numcarte").SetValue(script, number);
        Field(typeof(T), "typecarte").SetValue(script, kind);
        card.AddComponent<Image>().sprite = new Sprite { name = number + " " + kind };
        // Only the player's cards get a CanvasGroup.
        if (script is draggble)
        {
            card.AddComponent<CanvasGroup>();
        }
        return script;
    }

    public void Frame()
    {
        // Only the Canvas and the GameManager are run, so a card or other root acts only once it
        // is placed under one of them.
        Frames.Run(FrameTime, canvas, game.gameObject);
    }

    // what the player does on the screen, then the frames until the game waits for the player again
    public void Do(string command)
    {
        // Extra spaces vanish, so "  play   3 " becomes "play 3" and "draw " matches the draw
        // button.
        string[] words = command.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        string pressed = string.Join(" ", words);
        // A button counts only while it and every ancestor are active; otherwise the words fall
        // through to the commands below.
        if (buttons.TryGetValue(pressed, out Button button) && button.gameObject.activeInHierarchy)
        {
            button.onClick();
        }
        else if (words.Length == 2 && words[0] == "play" && int.TryParse(words[1], out int n) && n >= 1 && n <= game.hand.Cast<Transform>().Count())
        {
            EventSystem.Drag(game.hand.Cast<Transform>().ElementAt(n - 1).gameObject, game.table.gameObject);
        }
        else if (pressed == "take" && game.table.Cast<Transform>().Any())
        {
            EventSystem.Drag(game.table.Cast<Transform>().Last().gameObject, game.hand.gameObject);
        }
        else if (pressed == "esc")
        {
            Input.Press(KeyCode.Escape);
        }
        // At least one frame runs, so a key press is delivered even when nothing waits; the loop
        // ends once no coroutine is waiting.
        do
        {
            Frame();
        }
        while (Frames.Pending(canvas, game.gameObject));
        // One more frame lets each Update see the state the last routine left, and clears any key
        // press, before the screen is shown.
        Frame();
    }

    // each visible object under the Canvas, in order, with its text or its picture; the hand's cards numbered
    public string Show()
    {
        StringBuilder screen = new StringBuilder("----\n");
        Print(canvas.transform, 0, screen);
        return screen.ToString();
    }

    private void Print(Transform node, int depth, StringBuilder screen)
    {
        // An inactive object hides its whole subtree.
        if (!node.gameObject.activeSelf)
        {
            return;
        }
        string name = node.GetComponent<Button>() != null ? "[" + node.gameObject.name + "]" : node.gameObject.name;
        if (node.parent == game.hand)
        {
            // A hand card shows its 1-based place instead of its name, e.g. "3. 5 sif" for a third
            // card showing 5 sif, matching "play 3".
            name = game.hand.Cast<Transform>().ToList().IndexOf(node) + 1 + ".";
        }
        // A Text wins over an Image, so a labelled button shows its label.
        string shown = node.GetComponent<Text>()?.text ?? node.GetComponent<Image>()?.sprite?.name;
        screen.Append(' ', 2 * depth).AppendLine(shown == null ? name : name + " " + shown);
        foreach (Transform child in node)
        {
            Print(child, depth + 1, screen);
        }
    }
}
