using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>Jobs 1 to 10 of the start, through the example's commands.</summary>
public class StartTests
{
    [Fact]
    public void StartOpensMainMakesTheSettingsAndLoadsTheData()
    {
        using var game = new Game();
        // The WindowsController reached through CS1 must be the very component on the object that
        // CS1.myS1 holds, so both paths reach the same state.
        Assert.Same(CS1.myS1.theGameObject.GetComponent<WindowsController>(), CS1.myWC);
        Assert.Equal(WindowsController.TypeWindows.Main, CS1.myWC.window);
        Assert.True(File.Exists(game.SettingsFile));
        Assert.Equal("house", CS1.myDW.myWords[0].Name);
        Assert.Equal("Sky", CS1.myWC.myColorList[0].confName);
        // Before any player picks an icon, every player definition points at the snapshot
        // controller's empty sprite.
        Assert.All(CS1.myWC.myPlayersDef, p => Assert.Same(CS1.myWC.mySnapShotController.noneSprite, p.playersSprite));
        Assert.Contains("* MainPlay: Play", game.Show());
    }

    [Fact]
    public void SettingsAreSavedAtEachChangeAndRestoredAtTheNextStart()
    {
        string folder;
        using (var game = new Game())
        {
            // Each click changes one setting and the file is rewritten each time, so leaving the
            // using block without any save step still has to keep the player count (6 after
            // OptPlayersLast) and the chosen language.
            game.Run("click MainOptions", "click OptPlayers", "click OptPlayersLast", "click OptLanguage", "click OptLanguageItem(Clone)");
            folder = game.Folder;
        }
        // Opening with "en-US" on the old folder shows that the saved language wins over the
        // system language: the label reads "Jouer", not "Play".
        using (var again = new Game("en-US", folder))
        {
            Assert.Equal((6, 1), (CS1.myWC.numberPlayers, CS1.myWC.theLang));
            Assert.Contains("* MainPlay: Jouer", again.Show());
        }
    }

    [Fact]
    public void DamagedSettingsKeepWhatWasReadBeforeTheFault()
    {
        string folder;
        using (var first = new Game()) folder = first.Folder;
        string file = Path.Combine(folder, "MotDePassePELSATO.txt");
        string[] lines = File.ReadAllLines(file);
        lines[1] = "4";
        lines[3] = "2";
        lines[4] = "two";
        File.WriteAllLines(file, lines);
        using var game = new Game("en-US", folder);
        Assert.Equal((4, 2, WindowsController.TypeWindows.Main), (CS1.myWC.theLang, CS1.myWC.colVersion, CS1.myWC.window));
        Assert.Contains("* MainPlay: Spielen", game.Show());
    }

    [Fact]
    public void WindowButtonsOpenEachWindowAndQuitEnds()
    {
        using var game = new Game();
        // The window numbers 2 to 6 are cast to TypeWindows, so this list depends on the order of
        // that enum.
        foreach (var (open, back, window) in new[] { ("MainOptions", "OptHome", 2), ("MainPlay", "PlayBack", 3), ("MainPlayers", "PlayersBack", 4), ("MainWords", "DicoOK", 5), ("MainRules", "RulesBack", 6) })
        {
            game.Run("click " + open);
            Assert.Equal((WindowsController.TypeWindows)window, CS1.myWC.window);
            game.Run("click " + back);
            Assert.Equal(WindowsController.TypeWindows.Main, CS1.myWC.window);
        }
        // None of these buttons may open an external link.
        Assert.DoesNotContain("open link:", game.Output.ToString());
        // Play.Run returns false once MainQuit ends the run.
        Assert.False(game.Play.Run("click MainQuit"));
    }

    [Fact]
    public void PlayOutsideEnglishOpensScoreWhoseOkLeadsToTheNewGameWindow()
    {
        // With a French system language, MainPlay first shows the Score window, and ScoreOK then
        // moves on to the MotPasse window.
        using var game = new Game("fr-FR");
        game.Run("click MainPlay");
        Assert.Equal(WindowsController.TypeWindows.Score, CS1.myWC.window);
        game.Run("click ScoreOK");
        Assert.Equal(WindowsController.TypeWindows.MotPasse, CS1.myWC.window);
    }

    [Fact]
    public void LanguageRelabelsTheTextsAndReloadsTheWordsAndTheFirstStartTakesTheSystemLanguage()
    {
        using (var game = new Game())
        {
            // Item #3 of the language list is Italian, which relabels the options at once and
            // reloads the word list, so the first word becomes "casa".
            game.Run("click MainOptions", "click OptLanguage", "click OptLanguageItem(Clone)#3");
            Assert.Contains("OptLanguageValue: Italiano", game.Show());
            Assert.Equal("casa", CS1.myDW.myWords[0].Name);
            game.Run("click OptHome");
            Assert.Contains("* MainOptions: Opzioni", game.Show());
        }
        // A first start with no saved settings takes its language index from the system culture:
        // ru-RU gives 8 and ja-JP gives 1.
        using (new Game("ru-RU")) Assert.Equal(8, CS1.myWC.theLang);
        using (new Game("ja-JP")) Assert.Equal(1, CS1.myWC.theLang);
    }

    [Fact]
    public void ColourThemesRecolourFromTheDropDownAndTheColourButton()
    {
        using var game = new Game();
        // OptColourLast picks entry 2 of myColorList, and every coloured part must take its colour
        // from that entry.
        game.Run("click MainOptions", "click OptColour", "click OptColourLast");
        WindowsController.ColorList night = CS1.myWC.myColorList[2];
        Assert.Equal(night.ColBackGround, CS1.myWC.myBackground.color);
        Assert.Equal(night.ColButton, Game.Find<SpriteRenderer>("OptHome").color);
        Assert.Equal(night.ColTitleText, Game.Find<TMPro.TMP_Text>("OptionsTitle").color);
        Assert.Equal(night.ColCameraWheel, Game.Find<SpriteRenderer>("PhotoBar").color);
        game.Run("click OptColourNext");
        Assert.Equal(0, CS1.myWC.colVersion);
        Assert.Contains("OptColourNumber: 0", game.Show());
        Assert.Equal("0", File.ReadAllLines(game.SettingsFile)[3]);
        Assert.Equal(CS1.myWC.myColorList[0].ColButtonText, Game.Find<TMPro.TMP_Text>("OptHomeLabel").color);
    }

    [Fact]
    public void DropDownOpensPicksAndClosesOnASecondClick()
    {
        using var game = new Game();
        game.Run("click MainOptions");
        var colour = Game.Find<DropDownControlNew>("OptColour");
        // With the list opened directly, each row's text rectangle and its mesh rectangle must
        // share a vertical centre to three decimals.
        colour.DropDownActivate();
        foreach (GameObject item in colour.DropMiddleList.Append(colour.DropDownObj))
            Assert.Equal(item.GetComponent<rtlTextAdjust>().myRect.Center().y, item.GetComponentInChildren<meshAdjustNew>().myRect.Center().y, 3);
        // A second click on OptColour closes it, so the click on OptPlayers that follows can open
        // that list.
        game.Run("click OptColour", "click OptPlayers");
        Assert.Contains("* OptPlayersFirst: 2 players", game.Show());
        game.Run("click OptPlayers");
        Assert.DoesNotContain("OptPlayersFirst", game.Show());
        // Item #3 of the players list gives 5 players.
        game.Run("click OptPlayers", "click OptPlayersItem(Clone)#3");
        Assert.Equal(5, CS1.myWC.numberPlayers);
        Assert.Contains("OptPlayersValue: 5 players", game.Show());
        // Choosing the TotalProposal mode swaps the time control for the proposals control in the
        // Play window.
        game.Run("click OptHome", "click MainPlay", "click PlayMode", "click PlayModeItem(Clone)");
        Assert.Equal(WindowsController.allModes.TotalProposal, CS1.myWC.playMode);
        Assert.Contains("* PlayProposals: Proposals", game.Show());
        Assert.DoesNotContain("PlayTime", game.Show());
    }

    [Fact]
    public void OpenDropDownClosesOnAReleaseElsewhereButNotOnItsOpeningClickAndHoldsTheRestBack()
    {
        using var game = new Game();
        game.Run("click MainOptions", "click OptLanguage");
        Assert.Equal(DropDownControlNew.myParam.Lang, CS1.myS1.theParamActivated);
        // The first release outside the open language list only closes the list. OptColourNext
        // does not act, so colVersion stays at 0.
        game.Run("click OptColourNext");
        Assert.Equal(DropDownControlNew.myParam.Null, CS1.myS1.theParamActivated);
        Assert.Equal(0, CS1.myWC.colVersion);
        Assert.DoesNotContain("OptLanguageFirst", game.Show());
    }

    [Fact]
    public void WordFiltersPresetsTogglesFrequencyAndCount()
    {
        using var game = new Game();
        // Theme item #3 turns on the kid filter, which leaves 11 words.
        game.Run("click MainWords", "click DicoTheme", "click DicoThemeItem(Clone)#3");
        Assert.True(CS1.myDW.IsKid);
        Assert.Contains("DicoCount: Number of words : 11 / house, dog, cat,", game.Show());
        // The toggle's knob moves over time, so the half-second wait lets it reach x = 0.5 before
        // the check.
        game.Run("click TogVerb", "wait 0.5");
        ToogleControl verb = Game.Find<ToogleControl>("TogVerb");
        // Turning off the verb toggle must clear both HasVerb and IsKid, which widens the list to
        // 71 words.
        Assert.False(CS1.myDW.HasVerb || CS1.myDW.IsKid);
        Assert.Equal(0.5f, verb.ToogleOn.transform.localPosition.x);
        Assert.Contains("DicoCount: Number of words : 71 /", game.Show());
        // A press at the middle of the frequency bar sets dicoFrequency to about 125, which cuts
        // the list to 32 words.
        game.Run("press DicoFrequencyBar 0.5 0.5", "release");
        Assert.Equal(125f, CS1.myWC.dicoFrequency, 1);
        Assert.Contains("DicoCount: Number of words : 32 / house, dog, hand,", game.Show());
        // Setting a word's type to None must drop its index from the first count entries of
        // myFilteredWords once DoDisplay runs again.
        CS1.myDW.myWords[1].Type = DisplayWords.wordtype.None;
        CS1.myDW.DoDisplay();
        Assert.DoesNotContain(1, CS1.myDW.myFilteredWords.Take(CS1.myDW.count));
        game.Run("click DicoOK");
        Assert.Equal(WindowsController.TypeWindows.Main, CS1.myWC.window);
    }

    [Fact]
    public void SoundSliderSetsTheVolumeShowsXAtZeroAndIsSaved()
    {
        using var game = new Game();
        game.Run("click MainOptions", "press OptSoundBar 0.25 0.5", "release");
        Assert.Equal(25f, CS1.myWC.PrefMusVol1, 3);
        Assert.Equal(0.25f, AudioListener.volume, 3);
        Assert.Equal(25f, float.Parse(File.ReadAllLines(game.SettingsFile)[2]), 3);
        Assert.Contains("OptSoundValue: 25.0", game.Show());
        // At zero the value label shows "X" instead of a number.
        game.Run("press OptSoundBar 0 0.5", "release");
        Assert.Contains("OptSoundValue: X", game.Show());
    }

    [Fact]
    public void PressOutsideTheSliderLimitsChangesNothing()
    {
        using var game = new Game();
        // A press at y = -3 lies outside the bar, so the volume keeps its default of 1.
        game.Run("click MainOptions", "press OptSoundBar 0.5 -3", "release");
        Assert.Equal(1f, CS1.myWC.PrefMusVol1);
    }

    [Fact]
    public void PlayersCountIconsNamesAndMix()
    {
        using var game = new Game();
        // The first players item gives 3 players, so Player3's name field shows and Player4's does
        // not.
        game.Run("click MainOptions", "click OptPlayers", "click OptPlayersItem(Clone)");
        Assert.Contains("OptPlayer3Name: Player3", game.Show());
        Assert.DoesNotContain("OptPlayer4Name", game.Show());
        // Name fields are numbered from 1, so PlayerName2 fills myPlayersDef[1], and the name is
        // saved to the settings file.
        game.Run("click OptHome", "click MainPlayers", "type PlayerName2 Anna");
        Assert.Equal(Color.black, Game.Find<RTLTMPro.RTLTextMeshPro3D>("PlayerLabel3").color);
        Assert.NotEqual(Color.black, Game.Find<RTLTMPro.RTLTextMeshPro3D>("PlayerLabel4").color);
        Assert.Equal("Anna", CS1.myWC.myPlayersDef[1].name);
        Assert.Contains("Anna", File.ReadAllText(game.SettingsFile));
        // Seeding Random makes the mix repeatable. The first three entries must be a reordering of
        // 0, 1 and 2, never the order unchanged.
        UnityEngine.Random.InitState(3);
        game.Run("click PlayersMix");
        Assert.Equal(new[] { 0, 1, 2 }, CS1.myWC.PlayerMix.Take(3).OrderBy(i => i));
        Assert.NotEqual(new[] { 0, 1, 2 }, CS1.myWC.PlayerMix.Take(3));
        game.Run("click PlayersBack", "click MainOptions");
        Assert.Contains("Name: Anna", game.Show());
    }

    [Fact]
    public void RulesTextScrollsByDragAndByWheel()
    {
        using var game = new Game();
        // Dragging from near the top of the text up to the title scrolls as far as it can, so
        // curOffset stops at the negative offsetmin.
        game.Run("click MainRules", "press RulesText 0.5 0.9", "move RulesTitle", "release");
        var slide = Game.Find<TextSlideControl>("RulesText");
        Assert.True(slide.curOffset < 0 && slide.curOffset == slide.offsetmin);
        // Two wheel steps move the offset back by 0.1 from offsetmin. The text's margin follows it
        // with a fixed 0.13 added.
        game.Run("scroll 2");
        Assert.Equal(slide.offsetmin + 0.1f, slide.curOffset, 4);
        Assert.Equal(slide.curOffset + 0.13f, Game.Find<rtlTextAdjust>("RulesText").myMargin.y, 4);
    }
}
