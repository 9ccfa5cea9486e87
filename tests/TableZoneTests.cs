/*
 * Tests the player's move, a card dragged from the hand onto the table with "play n", after Deal
 * has fixed both hands and what the table asks for. A card that matches is played and the computer
 * answers; a card that does not, or any card on the computer's turn, stays in the hand. A seven
 * holds the computer until the player names a type, and a two makes the easy computer draw two.
 */
using System.Linq;
using UnityEngine;
using Xunit;

// the player's move: a card dragged from the hand onto the table
public partial class GameTests
{
    [Fact]
    public void MatchingCardIsPlayedAndStaysOnTheTable()
    {
        Host host = Started("easy");
        GameManager game = host.game;
        Deal(game, new[] { "5 sif", "1 flouss" }, new[] { "3 jbn" }, "sif", 4);

        // 5 sif matches sif; the computer's 3 jbn matches neither sif nor 5, so it draws.
        host.Do("play 1");
        Assert.Equal("5 sif", OnTable(game));
        Assert.Equal(new[] { "1 flouss" }, game.hand.Cast<Transform>().Select(Face));
        Assert.Equal(2, game.NumberInComputerHand()); // it had nothing to answer with and drew
        Assert.False(game.IsComputerTurn);

        host.Do("take");
        Assert.Equal("5 sif", OnTable(game));
        Assert.Equal(1, game.NumberInUserHand());
    }

    [Fact]
    public void OtherCardOrComputersTurnLeavesTheCardInTheHand()
    {
        Host host = Started("easy");
        GameManager game = host.game;
        Deal(game, new[] { "1 flouss" }, new[] { "3 jbn" }, "sif", 4);

        // 1 flouss matches neither sif nor 4, so nothing moves and the computer does not play.
        host.Do("play 1");
        Assert.Equal(new[] { "1 flouss" }, game.hand.Cast<Transform>().Select(Face));
        Assert.Equal(1, game.NumberInComputerHand());
        Assert.False(game.IsComputerTurn);

        Deal(game, new[] { "5 sif" }, new[] { "3 jbn" }, "sif", 4);
        // Even a matching card stays in the hand while it is the computer's turn.
        game.IsComputerTurn = true;
        host.Do("play 1");
        Assert.Equal(new[] { "5 sif" }, game.hand.Cast<Transform>().Select(Face));
    }

    [Fact]
    public void SevenWaitsForTheChosenType()
    {
        Host host = Started("easy");
        GameManager game = host.game;
        Deal(game, new[] { "7 graa", "1 flouss" }, new[] { "3 jbn" }, "jbn", 7);

        // The computer does not move until a type is chosen, so its hand stays at 1.
        host.Do("play 1");
        Assert.Contains("[choose sif]", host.Show());
        Assert.Equal(1, game.NumberInComputerHand());

        host.Do("choose sif");
        Assert.Equal("sif", Table(game).Requiredtype);
        // With no sif to play, the computer draws to 2.
        Assert.Equal(2, game.NumberInComputerHand());
        Assert.DoesNotContain("[choose sif]", host.Show());
    }

    [Fact]
    public void TwoMakesTheEasyComputerWithoutATwoDrawTwo()
    {
        Host host = Started("easy");
        GameManager game = host.game;
        Deal(game, new[] { "2 sif", "1 flouss" }, new[] { "5 sif", "3 jbn" }, "sif", 4);

        // The computer draws two, from 2 to 4 cards, instead of playing its 5 sif, and the pending
        // count returns to 1.
        host.Do("play 1");
        Assert.Equal("2 sif", OnTable(game));
        Assert.Equal(4, game.NumberInComputerHand());
        Assert.Equal(1, game.defit);
    }
}
