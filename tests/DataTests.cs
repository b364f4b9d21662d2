/*
 * Checks the game's built-in data in each of its ten languages: text lookups through
 * CS1.myLD.GetLangDico, the round table in Questions as InitRound and NextRound walk it, and the
 * word lists that DisplayWords loads and filters. Each test opens a Game first and then sets
 * fields of CS1.myWC, such as theLang, directly before calling the code under test.
 */
using System.Collections.Generic;
using System.Linq;
using Xunit;

public class DataTests
{
    /// <summary>
    /// Plain text keys that must resolve in every language. "BADDATA" is what the lookup returns
    /// for a key it does not hold, as the check past each list's end shows.
    /// </summary>
    static readonly string[] Keys =
    {
        "$SoftPlayer", "$SoftNWords", "$QSTTitle", "$SoftQSTRule1", "$SoftQSTRule21", "$SoftQSTRule22", "$SoftQSTRule3",
        "$SoftStart", "$SoftCancel", "$QSTPropose", "$QSTAll", "$SoftEquipe", "$SoftPoints", "$ScoreTitle", "$ScoreFound",
        "$ScoreWellDone", "$ScoreWDTime1", "$ScoreWDTime2", "$ScoreFailed", "$ScoreTotal", "$ScoreInter", "$NoWebCam",
    };

    [Fact]
    public void EveryKeyAndDropDownEntryAnswersInEveryLanguage()
    {
        using var game = new Game();
        // Each drop-down prefix maps to its entry count. Entries are numbered from 1, so
        // "$DDMode1" to "$DDMode3" must resolve and "$DDMode4" must give BADDATA. The colour count
        // is read from myColorList, so it follows that array's length.
        var lists = new Dictionary<string, int>
        {
            ["$DDLang"] = 10, ["$DDColor"] = CS1.myWC.myColorList.Length, ["$DDMode"] = 3, ["$DDTheme"] = 10,
            ["$DDPlayers"] = 5, ["$DDWords"] = 6, ["$DDTime"] = 6, ["$DDProposals"] = 6,
        };
        for (int lang = 0; lang < 10; lang++)
        {
            CS1.myWC.theLang = lang;
            // The bare list prefixes are looked up as well as their numbered entries.
            foreach (string key in Keys.Concat(lists.Keys)) Assert.NotEqual("BADDATA", CS1.myLD.GetLangDico(key));
            foreach (var list in lists)
            {
                for (int i = 1; i <= list.Value; i++) Assert.NotEqual("BADDATA", CS1.myLD.GetLangDico(list.Key + i));
                // The entry just past the count must be missing, so a list that gains entries
                // without its count here being raised fails.
                Assert.Equal("BADDATA", CS1.myLD.GetLangDico(list.Key + (list.Value + 1)));
            }
        }
    }

    [Fact]
    public void EveryPlayerCountAndModeHasABlockWalkedRoundByRound()
    {
        using var game = new Game();
        Questions q = CS1.myWC.myQuestions;
        // Only rows with a positive NPlayers are kept, so startRound and curRound below index this
        // filtered array.
        q.roundDef = q.roundDef.Where(r => r.NPlayers > 0).ToArray();
        for (int players = 2; players <= 6; players++)
            foreach (bool isTP in new[] { true, false })
            {
                q.InitRound(players, isTP);
                // InitRound must set startRound on a row whose NPlayers and IsTP match the
                // request.
                Assert.Equal((players, isTP), (q.roundDef[q.startRound].NPlayers, q.roundDef[q.startRound].IsTP));
                var givers = new HashSet<int>();
                int rounds = 0;
                // NextRound returns false when the block ends. Every row it visits must have an
                // 'A' in Propose, and the curPlayer of each row is collected.
                while (q.NextRound())
                {
                    rounds++;
                    Assert.Contains('A', q.roundDef[q.curRound].Propose);
                    givers.Add(q.curPlayer);
                }
                // The walk must last exactly numberRound rounds and make every player a giver at
                // least once; with 4 players the set must reach 4.
                Assert.Equal(q.numberRound, rounds);
                Assert.Equal(players, givers.Count);
            }
    }

    [Fact]
    public void EachWordListLoadsAndEveryPresetLeavesWordsToDraw()
    {
        using var game = new Game();
        DisplayWords words = CS1.myDW;
        for (int lang = 0; lang < 10; lang++)
        {
            CS1.myWC.theLang = lang;
            Assert.True(words.LoadDico());
            for (int theme = 0; theme < 10; theme++)
            {
                // Theme 0 is filtered first so that each theme is filtered after the same step,
                // whatever the previous pass left.
                CS1.myWC.playTheme = 0;
                words.OnFilterDico();
                CS1.myWC.playTheme = theme;
                words.OnFilterDico();
                // Themes 0 to 2 need at least 20 words and the rest at least 3. The message names
                // the language, theme and count that fell short.
                Assert.True(words.count >= (theme < 3 ? 20 : 3), "language " + lang + " theme " + theme + ": " + words.count);
            }
        }
    }
}
