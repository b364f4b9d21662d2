/*
 * Plays rounds by clicking named objects. It checks the screen text from Show, the sounds logged
 * in Output, and the Questions and Score state behind them. Some tests skip the screens and call
 * InitRound, NextRound, GetLineRound and then SetTeamPoints directly, in that order.
 */
using System.Linq;
using System.Text.RegularExpressions;
using UnityEngine;
using Xunit;

/// <summary>Jobs 13 to 17: rounds in the three modes, the score and the word shown letter by letter.</summary>
public class RoundTests
{
    /// <summary>
    /// Counts lines of "sound: " plus the name and a newline. The newline keeps a name from also
    /// matching longer names it begins.
    /// </summary>
    static int Count(Game game, string sound) => Regex.Matches(game.Output.ToString(), "sound: " + sound + "\n").Count;

    /// <summary>
    /// Opens the play setup, the mode list and then the chosen item, leaving the play screen ready
    /// for the next click.
    /// </summary>
    static void Mode(Game game, string item) => game.Run("click MainPlay", "click PlayMode", "click " + item);

    [Fact]
    public void TimeLimitRoundDrawsWordsTakesOkAndPassAndEndsOnTimeOut()
    {
        using var game = new Game();
        game.Run("click MainPlay", "click PlayStart");
        string screen = game.Show();
        // Default settings give two rounds, with Player1 giving to Player2.
        Assert.Contains("QTitle: Round (1/2)", screen);
        Assert.Contains("QGiverName: Player1", screen);
        Assert.Contains("QReceiver1Name: Player2", screen);
        Assert.Contains("QRulesText: Make your partners guess", screen);
        game.Run("click QStart");
        Questions q = CS1.myWC.myQuestions;
        // Three different words are drawn for the round.
        Assert.Equal(3, q.myWords.Distinct().Count());
        Assert.Contains("QWordNumber: 1/3", game.Show());
        game.Run("click QOK", "wait 1", "click QPass");
        Assert.Equal(new[] { 1, 2, 3 }, q.mySuccess);
        Assert.Equal((1, 1, 1), (Count(game, "start"), Count(game, "ok"), Count(game, "pass")));
        // A 50-second wait runs out the clock, moving to Score and playing "end" once.
        game.Run("wait 50");
        Assert.Equal(WindowsController.TypeWindows.Score, CS1.myWC.window);
        Assert.Equal(1, Count(game, "end"));
    }

    [Fact]
    public void ProposalRoundCountsTheLedsAndEndsWhenNoneIsLeft()
    {
        using var game = new Game();
        Mode(game, "PlayModeItem(Clone)");
        game.Run("click PlayProposals", "click PlayProposalsFirst", "click PlayStart", "click QStart");
        // With the first proposals item the round starts with 6 LEDs. Each tap spends one, turns
        // it to LedOff and plays "proposal".
        Assert.Contains("* QLeds: 6", game.Show());
        for (int i = 0; i < 6; i++) game.Run("click QLeds");
        Assert.Contains("* QLeds: 0", game.Show());
        Assert.Equal(6, Game.Find<LedControl>("QLeds").mySprites.Count(s => s.sprite.name == "LedOff"));
        Assert.Equal(6, Count(game, "proposal"));
        // A seventh tap with none left ends the round on Score. The second round is spent the same
        // way, and QStart then shows the final 2/2 score.
        game.Run("click QLeds");
        Assert.Equal(WindowsController.TypeWindows.Score, CS1.myWC.window);
        game.Run("click ScoreOK", "click QStart");
        for (int i = 0; i < 6; i++) game.Run("click QLeds");
        game.Run("click QStart");
        Assert.Contains("ScoreTitle: Score (2/2)", game.Show());
    }

    [Fact]
    public void AllAtOnceRoundScoresTheGuesserAndTheGiver()
    {
        using var game = new Game();
        // Choosing the first players item and the last mode gives three players in a mode with one
        // button per guesser and no QOK.
        game.Run("click MainOptions", "click OptPlayers", "click OptPlayersItem(Clone)", "click OptHome");
        Mode(game, "PlayModeLast");
        game.Run("click PlayStart", "click QStart");
        string screen = game.Show();
        Assert.Contains("* QGuesser2: Player3", screen);
        Assert.DoesNotContain("QOK", screen);
        // Tapping guesser 2, Player3, gives a point to index 2 and to the giver at index 0, and
        // none to index 1.
        game.Run("click QGuesser2");
        Assert.Equal(new[] { 1, 0, 1 }, CS1.myWC.myQuestions.TeamPoints.Take(3));
    }

    [Fact]
    public void ScoreShowsTheRoundThePointsAndThePodiumThenGoesOnAndBack()
    {
        using var game = new Game();
        game.Run("click MainPlay", "click PlayStart", "click QStart", "click QOK", "wait 1", "click QOK", "wait 1", "click QOK");
        string screen = game.Show();
        string[] words = CS1.myWC.myQuestions.myWords.Select(CS1.myWC.GetDicoWord).ToArray();
        float left = CS1.myWC.myQuestions.curTime;
        // Three OKs a second apart leave 45 to 47 seconds on the clock. The result line prints it
        // with F0, rounded to whole seconds.
        Assert.InRange(left, 45f, 47f);
        Assert.Contains("ScoreResult: Found: " + string.Join(", ", words) + " /  / Well done, with " + left.ToString("F0") + " seconds to spare", screen);
        // All three words found give the team of Player1 and Player2 3 points, with an interim
        // score and one "victory".
        Assert.Contains("ScorePoints: Team Player1, Player2 : 3 points", screen);
        Assert.Contains("ScoreFinal: Interim score", screen);
        Assert.Contains("PodiumPoints: 3", screen);
        Assert.Contains("PodiumPlayerBName: Player2", screen);
        Assert.Equal(1, Count(game, "victory"));
        game.Run("click ScoreOK");
        Assert.Contains("QGiverName: Player2", game.Show());
        // In the second round one pass and a 51-second wait find nothing, so the result lists
        // misses and the score becomes the total.
        game.Run("click QStart", "click QPass", "wait 51");
        Assert.Contains("ScoreResult: Found:  /  / Missed: ", game.Show());
        Assert.Contains("ScoreFinal: Total score", game.Show());
        game.Run("click ScoreOK");
        Assert.Equal(WindowsController.TypeWindows.MotPasse, CS1.myWC.window);
        // After the game ends on MotPasse, clicks on PlayStart and QStart start nothing: 55
        // seconds later the window is unchanged and "end" has still played only once.
        game.Run("click PlayStart", "click QStart", "click QStart");
        Assert.Equal(WindowsController.TypeWindows.MotPasse, CS1.myWC.window);
        game.Run("wait 55");
        Assert.Equal((WindowsController.TypeWindows.MotPasse, 1), (CS1.myWC.window, Count(game, "end")));
    }

    [Fact]
    public void NewWordIsShownLetterByLetter()
    {
        using var game = new Game();
        Mode(game, "PlayModeItem(Clone)");
        game.Run("click PlayStart", "click QStart");
        var text = Game.Find<TMPro.TMP_Text>("QWordText");
        string word = CS1.myWC.GetDicoWord(CS1.myWC.myQuestions.myWords[0]);
        var seen = new System.Collections.Generic.List<string>();
        // Over 40 frames the text is recorded each time it changes. It reads the full word, then
        // the empty string, then one more letter at a time up to the whole word again; for "cat"
        // that is cat, "", c, ca, cat.
        for (int i = 0; i < 40; i++) { Host.Frame(); if (seen.LastOrDefault() != text.text) seen.Add(text.text); }
        Assert.Equal(Enumerable.Range(0, word.Length + 1).Select(n => word.Substring(0, n)).Prepend(word), seen);
    }

    [Fact]
    public void ReversedRowsSwapGiverAndReceiverInARotatedGame()
    {
        using var game = new Game();
        Questions q = CS1.myWC.myQuestions;
        // Two starts with the same count and mode give opposite pairings for two players. With
        // three players, after numberPlayers is set to 3, Player1 gives to Player2.
        q.InitRound(2, true);
        q.NextRound();
        Assert.Equal("Player1 gives to Player2", q.GetLineRound());
        q.InitRound(2, true);
        q.NextRound();
        Assert.Equal("Player2 gives to Player1", q.GetLineRound());
        CS1.myWC.numberPlayers = 3;
        q.InitRound(3, true);
        q.NextRound();
        Assert.Equal("Player1 gives to Player2", q.GetLineRound());
    }

    [Fact]
    public void TeamPointsForThreePlayersForTeamsAndForAGuesser()
    {
        using var game = new Game();
        Questions q = CS1.myWC.myQuestions;
        CS1.myWC.numberPlayers = 3;
        q.InitRound(3, true);
        // Three players, first row: Player1 and Player2 get 1 point each and Player3 none, one
        // line per team with "points".
        q.NextRound(); q.GetLineRound(); q.SetTeamPoints();
        Assert.Equal(new[] { 1, 1, 0 }, q.TeamPoints.Take(3));
        Assert.Equal("Team Player1 : 1 points\nTeam Player2 : 1 points\nTeam Player3 : 0 points\n", q.GetLinePoints());
        CS1.myWC.numberPlayers = 4;
        q.InitRound(4, true);
        // Four players in mode true, second row: index 0 gets 0 points and index 1 gets 1.
        q.NextRound(); q.NextRound(); q.GetLineRound(); q.SetTeamPoints();
        Assert.Equal(new[] { 0, 1 }, q.TeamPoints.Take(2));
        q.InitRound(4, false);
        q.NextRound(); q.GetLineRound();
        // In mode false, after SetPlayerSimultaneous, SetTeamPoints(2) gives a point to indexes 0
        // and 3. The lines switch to the "Player" form without "points".
        q.SetPlayerSimultaneous();
        q.SetTeamPoints(2);
        Assert.Equal(new[] { 1, 0, 0, 1 }, q.TeamPoints.Take(4));
        Assert.Equal("Player Player1 : 1\nPlayer Player2 : 0\nPlayer Player3 : 0\nPlayer Player4 : 1\n", q.GetLinePoints());
    }

    [Fact]
    public void PodiumRanksTheTeamsAndTiesShareAHeight()
    {
        using var game = new Game();
        CS1.myWC.numberPlayers = 6;
        CS1.myWC.myQuestions.InitRound(6, true);
        // Points 2, 5, 2 and zeros give the order 1, 0, 2: the 5 first, then the tied 2s in index
        // order.
        CS1.myWC.myQuestions.TeamPoints = new[] { 2, 5, 2, 0, 0, 0 };
        Score score = CS1.myWC.myScore;
        score.SetPodium();
        Assert.Equal(new[] { 1, 0, 2 }, score.TeamOrder.Take(3));
        // The first podium is 1 / 1.5 high and the second 2/3 of that. The third, tied on 2
        // points, matches the second.
        Assert.Equal(1f / 1.5f, score.Podiums[0].mySize.y, 4);
        Assert.Equal(2f / 3 / 1.5f, score.Podiums[1].mySize.y, 4);
        Assert.Equal(score.Podiums[1].mySize.y, score.Podiums[2].mySize.y);
        // The second meshAdjustNew under the first podium holds the icon with nplayer 2, for the
        // entry at index 1.
        Assert.Equal(2, score.Podiums[0].GetComponentsInChildren<meshAdjustNew>()[1].GetComponent<PlayerIconController>().nplayer);
    }

    [Fact]
    public void NewWordSkipsFoundWordsAndWraps()
    {
        using var game = new Game();
        game.Run("click MainPlay", "click PlayStart", "click QStart");
        Questions q = CS1.myWC.myQuestions;
        // With mySuccess 3, 1, 2 and iword 0, SetNewWord(0) moves to index 2, passing over index 1
        // whose value is 1. From index 2 it wraps to 0.
        q.mySuccess = new[] { 3, 1, 2 };
        q.iword = 0;
        q.SetNewWord(0);
        Assert.Equal(2, q.iword);
        q.SetNewWord(2);
        Assert.Equal(0, q.iword);
    }

    [Fact]
    public void OkIgnoresASecondTapWithinASecondAndAFoundWord()
    {
        using var game = new Game();
        // Two OKs with no wait between them count one word.
        game.Run("click MainPlay", "click PlayStart", "click QStart", "click QOK", "click QOK");
        Questions q = CS1.myWC.myQuestions;
        Assert.Equal(1, q.wordsFound);
        game.Run("wait 1");
        // After a second, OnButtonOk(-1) on word 0, already found, still leaves wordsFound at 1.
        q.iword = 0;
        q.OnButtonOk(-1);
        Assert.Equal(1, q.wordsFound);
    }

    [Fact]
    public void RandomWordsRepeatNothingUntilThePoolIsSpent()
    {
        using var game = new Game();
        DisplayWords words = CS1.myDW;
        // The default list holds 23 words. Seven draws of 3 take 21, and all 21 must differ.
        Assert.Equal(23, words.count);
        int[] drawn = Enumerable.Range(0, 7).SelectMany(_ => words.GetRandomWord(3)).ToArray();
        Assert.Equal(21, drawn.Distinct().Count());
    }

    [Fact]
    public void PacingClicksWhenBehindAndInTheLastFiveSeconds()
    {
        using var game = new Game();
        // After 17.5 seconds with no word found, one click plays.
        game.Run("click MainPlay", "click PlayStart", "click QStart", "wait 17.5");
        Assert.Equal(1, Count(game, "click"));
        game.Run("click QOK", "wait 1", "click QOK");
        // Once two words are found, the next 20 seconds add no click. The following 9 seconds add
        // five more, and one further second ends the round on Score.
        game.Run("wait 20");
        Assert.Equal(1, Count(game, "click"));
        game.Run("wait 9");
        Assert.Equal(6, Count(game, "click"));
        game.Run("wait 1");
        Assert.Equal(WindowsController.TypeWindows.Score, CS1.myWC.window);
    }
}
