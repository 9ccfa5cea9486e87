/*
 * Drives the card game through its console host: each test builds a Host, runs a frame, starts a
 * level and, where it needs a known outcome, swaps the dealt hands for chosen cards. Moves go in
 * as host commands such as "draw", "play 1", "choose sif" and "esc", and results are read from the
 * game's fields or from the text that Show returns. Private GameManager fields, such as the
 * computer's hand and the pile count, are reached by reflection through Host.Field. The tests run
 * one at a time because the singleton, clock and keys are static and shared.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

// the game's singleton and the stand-in's clock and keys are shared: one scene at a time
[assembly: CollectionBehavior(DisableTestParallelization = true)]

public partial class GameTests
{
    /// <summary>
    /// Frame comes before the commands so that the title's start button exists; the level command
    /// then deals, as LevelDealsFourCardsEachAfterTheAd checks.
    /// </summary>
    private static Host Started(string level)
    {
        Host host = new Host();
        host.Frame();
        host.Do("start");
        host.Do(level);
        return host;
    }

    /// <summary>
    /// Returns the game's own list, not a copy, so Deal's Clear and addInComputer change the
    /// computer's real hand.
    /// </summary>
    private static List<Carte> ComputerHand(GameManager game)
    {
        return (List<Carte>)Host.Field(typeof(GameManager), "cartesInComputer").GetValue(game);
    }

    private static tablezone Table(GameManager game)
    {
        return game.table.GetComponent<tablezone>();
    }

    private static string Face(Component card)
    {
        return card.GetComponent<Image>().sprite.name;
    }

    // on the player's turn, replaces the dealt hands with these cards, as distribute gives them, and sets what the table asks for
    private static void Deal(GameManager game, string[] user, string[] computer, string type, int number)
    {
        // Destroys the dealt cards of both hands before the lists are cleared, so only the new
        // cards stay under the hand and computer transforms.
        foreach (Component card in game.cartesInUser.Cast<Component>().Concat(ComputerHand(game)))
        {
            Object.Destroy(card.gameObject);
        }
        game.cartesInUser.Clear();
        ComputerHand(game).Clear();
        foreach (string face in user)
        {
            // Copies the card whose sprite name matches the face; First throws if no card has that
            // face.
            draggble card = Object.Instantiate(game.cartesUser.First(c => Face(c) == face));
            card.transform.SetParent(game.hand, false);
            game.addInUser(card);
        }
        foreach (string face in computer)
        {
            Carte card = Object.Instantiate(game.cartesComputer.First(c => Face(c) == face));
            // Keeps the true sprite under number then type with no space, so "6 sif" is stored as
            // 6sif, before the card is shown by its back.
            game.cardVectors[card.Numcarte.ToString() + card.Typecarte] = card.GetComponent<Image>().sprite;
            card.GetComponent<Image>().sprite = game.backOfCard;
            card.transform.SetParent(game.computer, false);
            game.addInComputer(card);
        }
        // Resets the pending count and the take-two flag so that nothing left over from the real
        // deal changes the test's moves.
        game.defit = 1;
        game.userTakeTwo = false;
        Table(game).Requiredtype = type;
        Table(game).RequiredNumber = number;
    }

    private static string OnTable(GameManager game)
    {
        // Single fails unless exactly one card lies on the table, so each check also asserts that
        // a play leaves just one card there.
        return Face(game.table.Cast<Transform>().Single());
    }

    [Fact]
    public void FirstFrameShowsTheTitle()
    {
        Host host = new Host();
        host.Frame();

        string screen = host.Show();
        Assert.Contains("[start]\n    start text Start !", screen);
        foreach (string hidden in new[] { "[easy]", "[hard]", "score", "points", "turn", "[draw]" })
        {
            Assert.DoesNotContain(hidden, screen);
        }
    }

    [Theory]
    [InlineData("easy", "wld lhaj")]
    [InlineData("hard", "lhaj")]
    public void LevelDealsFourCardsEachAfterTheAd(string level, string opponent)
    {
        Host host = Started(level);

        Assert.Contains("pile 32", host.Show());
        Assert.Equal(4, host.game.NumberInUserHand());
        Assert.Equal(3, host.game.NumberInComputerHand()); // it has played its first card
        Assert.All(host.game.computer.Cast<Transform>(), card => Assert.Equal("back", Face(card)));
        Assert.Equal(opponent, host.game.imageComputer.sprite.name);
    }

    [Fact]
    public void DrawAddsACardOrTheComputersPenalty()
    {
        Host host = Started("easy");
        GameManager game = host.game;
        Deal(game, new[] { "1 flouss" }, new[] { "2 sif", "4 jbn" }, "sif", 5);

        // The player draws to 2 cards; the computer answers with 2 sif, which matches the asked
        // type, and the counter shows 2.
        host.Do("draw");
        Assert.Equal(2, game.NumberInUserHand());
        Assert.Equal("2 sif", OnTable(game)); // the computer's turn
        Assert.Equal("2", game.defitText.text);

        // With a two pending, draw takes the penalty: the hand goes from 2 to 4, the counter
        // hides, and sif is still asked.
        host.Do("draw");
        Assert.Equal(4, game.NumberInUserHand());
        Assert.False(game.defitText.gameObject.activeSelf);
        Assert.Equal("sif", Table(game).Requiredtype);
    }

    [Fact]
    public void EasyComputerPlaysAMatchingCardFaceUpOrDraws()
    {
        Host host = Started("easy");
        GameManager game = host.game;
        Deal(game, new[] { "1 flouss" }, new[] { "4 jbn", "6 sif" }, "sif", 5);

        // Only 6 sif matches sif, so it is played face up and 4 jbn stays face down.
        host.Do("draw");
        Assert.Equal("6 sif", OnTable(game));
        Assert.Equal(new[] { "back" }, game.computer.Cast<Transform>().Select(Face));

        // 4 jbn matches neither sif nor 6, so the computer draws to 2 cards and hands the turn
        // back.
        host.Do("draw");
        Assert.Equal(2, game.NumberInComputerHand());
        Assert.False(game.IsComputerTurn);
    }

    [Fact]
    public void HardComputerAnswersATwoPlaysItsCommonestTypeAndNamesIt()
    {
        Host host = Started("hard");
        GameManager game = host.game;
        Deal(game, new[] { "2 jbn", "1 flouss" }, new[] { "3 jbn", "2 graa", "5 sif", "6 sif" }, "jbn", 5);

        // The player's 2 jbn is answered by the computer's 2 graa, and the pending count goes from
        // 1 to 4.
        host.Do("play 1");
        Assert.Equal("2 graa", OnTable(game));
        Assert.Equal(4, game.defit);

        Deal(game, new[] { "1 flouss" }, new[] { "3 jbn", "5 sif", "6 sif" }, "sif", 3);
        // 3 jbn matches by number, but the hard computer plays a sif, its commonest type, here 5
        // sif.
        host.Do("draw");
        Assert.Equal("5 sif", OnTable(game));

        Deal(game, new[] { "1 flouss" }, new[] { "7 jbn", "4 graa", "6 graa" }, "jbn", 5);
        // Neither graa fits jbn or 5, so the seven is played and names graa, which it holds twice.
        host.Do("draw");
        Assert.Equal("7 jbn", OnTable(game));
        Assert.Equal("graa", Table(game).Requiredtype);
        Assert.Equal("graa", Face(game.choiceComputer.Cast<Transform>().Last()));
    }

    [Fact]
    public void NearlyEmptyPileGetsBackEveryCardNotInAHand()
    {
        Host host = Started("easy");
        GameManager game = host.game;
        // A pile of 1 makes the next frame refill it: every card outside both hands becomes
        // selectable again, the table's card included, and the count reads 33.
        Host.Field(typeof(GameManager), "NumberCardsAvailable").SetValue(game, 1);

        host.Frame();

        bool[] isSelectable = (bool[])Host.Field(typeof(GameManager), "isSelectable").GetValue(game);
        var inHands = game.cartesInUser.Select(c => c.Numcarte + c.Typecarte).Concat(ComputerHand(game).Select(c => c.Numcarte + c.Typecarte));
        Assert.Equal(game.cartesUser.Select(c => !inHands.Contains(c.Numcarte + c.Typecarte)), isSelectable);
        Assert.Equal(33, Host.Field(typeof(GameManager), "NumberCardsAvailable").GetValue(game));
    }

    [Fact]
    public void EmptyHandEndsTheRound()
    {
        Host host = Started("easy");
        GameManager game = host.game;
        Deal(game, new[] { "5 sif" }, new[] { "1 flouss", "3 jbn" }, "sif", 4);

        // 5 sif matches sif and empties the hand, which wins the round and scores the player 1
        // point.
        host.Do("play 1");
        string screen = host.Show();
        Assert.Contains("result text Rak Rbhti !!!", screen);
        Assert.Contains("your points 1", screen);
        Assert.Contains("start text play again!!", screen);

        // The same host plays a second round; 1 flouss cannot be played, so the player draws and
        // the computer's 5 sif empties its hand.
        host.Do("start");
        host.Do("easy");
        Deal(game, new[] { "1 flouss" }, new[] { "5 sif" }, "sif", 4);
        host.Do("draw");
        screen = host.Show();
        Assert.Contains("result text Rak Khssrti !!!", screen);
        Assert.Contains("computer's points 1", screen);
    }

    [Fact]
    public void EscapeTogglesTheWarningWhoseButtonQuits()
    {
        Host host = Started("easy");
        bool quit = false;
        System.Action quitting = () => quit = true;
        // Application.quitting is static, so the handler is removed before the assert to keep it
        // out of later tests.
        Application.quitting += quitting;

        host.Do("esc");
        Assert.Contains("[quit]", host.Show());
        host.Do("esc");
        Assert.DoesNotContain("[quit]", host.Show());
        // A third escape shows the warning again so that its quit button can be pressed.
        host.Do("esc");
        host.Do("quit");
        Application.quitting -= quitting;
        Assert.True(quit);
    }
}
