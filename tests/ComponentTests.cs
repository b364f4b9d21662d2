/*
 * Checks the scene's secondary components and the Hebrew text helpers. Most tests drive a Game
 * with text commands such as "click Name" and "wait seconds", then read component fields found by
 * name, the text returned by Show, or what was printed to Output. Extras opens the Extras window
 * by clicking MainExtras on a fresh Game, and each test disposes its Game at the end through
 * using. Where a script's random draw is compared, Random.InitState is called again just before
 * it, so the test's own draw and the script's draw start from the same seed. The last test uses no
 * Game: it lays out bare TextMeshPro objects and hands them to the helpers.
 */
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using System.Threading.Tasks;
using TMPro;
using UnityEngine;
using Xunit;

/// <summary>Jobs 19 and 20: the other components of the scene and the Hebrew helpers.</summary>
public class ComponentTests
{
    static Game Extras() => new Game().Run("click MainExtras");

    [Fact]
    public void CylinderSpinsAndPagesShowTheFirst()
    {
        using var game = Extras();
        Transform cylinder = Commands.Find("ExtrasCylinder").transform;
        float before = cylinder.localEulerAngles.x;
        game.Run("wait 0.5");
        // The third argument is a number of decimal places, so any turn that rounds to 180.0 over
        // half a second passes.
        Assert.Equal(180f, cylinder.localEulerAngles.x - before, 1);
        Assert.Equal(-90f, cylinder.localEulerAngles.z);
        string screen = game.Show();
        Assert.Contains("ExtrasPage1: Rules", screen);
        Assert.DoesNotContain("ExtrasPage2", screen);
    }

    [Fact]
    public void ColourButtonsBalanceTheBrightnessAndTheListWraps()
    {
        using var game = Extras();
        SpriteRenderer swatch = Game.Find<SpriteRenderer>("ExtrasSwatch");
        game.Run("click ExtrasListColour");
        // The target grey is 210/256, about 0.8203, checked to four decimal places.
        Assert.Equal(210f / 256, swatch.color.grayscale, 4);
        Assert.Equal(1f, swatch.color.a);
        var list = Game.Find<RandomColorProcess>("ExtrasListColour");
        // The click and these 22 calls make 23 changes, after which the list index must be back at
        // 0.
        for (int i = 1; i < 23; i++) list.ChangeColor();
        Assert.Equal(0, list.iList);
        // Seed 7 is set before the test's own three draws and again before the click, so the
        // script draws the same raw colour; k scales that colour's grey to 210/256, and each
        // channel is capped at 1.
        Random.InitState(7);
        Color raw = new Color(Random.Range(0f, 1f), Random.Range(0f, 1f), Random.Range(0f, 1f));
        float k = 210f / 256 / raw.grayscale;
        Random.InitState(7);
        game.Run("click ExtrasRandomColour");
        Assert.Equal(new Color(System.Math.Min(raw.r * k, 1), System.Math.Min(raw.g * k, 1), System.Math.Min(raw.b * k, 1)).ToString(), swatch.color.ToString());
        // With MeanValue210 at 0, the same seed must give the raw colour with no scaling.
        Game.Find<RandomColorProcess>("ExtrasRandomColour").MeanValue210 = 0;
        Random.InitState(7);
        game.Run("click ExtrasRandomColour");
        Assert.Equal(raw, swatch.color);
    }

    [Fact]
    public void UiLabelsFollowTheLanguage()
    {
        using var game = Extras();
        Assert.Contains("ExtrasTranslatedText: Guess the word", game.Show());
        Assert.Contains("ExtrasUiLabel: Words", game.Show());
        Assert.Contains("ExtrasNoteLabel: Player names", game.Show());
        var translated = new GameObject("translated");
        // A disabled DropDownControlNew under a TranslatorController keyed $DDLang must still have
        // its valuesDico filled with $DDLang1 to $DDLang10 once the language changes and the game
        // settles.
        translated.AddComponent<TranslatorController>().TMP = "$DDLang";
        var list = new GameObject("list", typeof(RectTransform));
        list.transform.SetParent(translated.transform);
        list.AddComponent<TMP_Dropdown>();
        var values = list.AddComponent<DropDownControlNew>();
        values.enabled = false;
        CS1.myWC.theLang = 4;
        CS1.myLD.StartUpdate();
        game.Play.Settle();
        Assert.Equal(Enumerable.Range(1, 10).Select(i => CS1.myLD.GetLangDico("$DDLang" + i)), values.valuesDico);
        // After the switch, the three labels are expected in German.
        Assert.Contains("ExtrasTranslatedText: Errate das Wort", game.Show());
        Assert.Contains("ExtrasUiLabel: Wörter", game.Show());
        Assert.Contains("ExtrasNoteLabel: Spielernamen", game.Show());
    }

    [Fact]
    public void DropdownSampleReportsTheValues()
    {
        using var game = Extras();
        game.Run("click ExtrasSampleButton");
        Assert.Contains("ExtrasSampleText: Error: Please make a selection", game.Show());
        // A is clicked once and B twice before the button, so the reported text reflects those
        // selections.
        game.Run("click ExtrasSampleA", "click ExtrasSampleB", "click ExtrasSampleB", "click ExtrasSampleButton");
        Assert.Contains("ExtrasSampleText: Selected values: / 1 - 1", game.Show());
    }

    [Fact]
    public void ImageLedsAreSpacedOverThePanelAndStayOnOutsideAProposalRound()
    {
        using var game = Extras();
        game.Run("click ExtrasLedsUIInit");
        var leds = Game.Find<LedControlUI>("ExtrasLedsUI");
        // Five LEDs sit 60 apart and are centred on the panel: the first is at 2 × 60 = 120, the
        // last at -120.
        Assert.Equal(new[] { 120f, 60f, 0f, -60f, -120f }, leds.mySprites.Select(l => l.transform.localPosition.x));
        Assert.Contains("ExtrasLedsUICount: 5", game.Show());
        game.Run("click ExtrasLedsUIPanel");
        // With no proposal round running, a click on the panel leaves the last LED on.
        Assert.Equal("LedOn", leds.mySprites[4].sprite.name);
    }

    [Fact]
    public void ImageLedsEndTheProposalsOnTheLastClick()
    {
        using var game = new Game();
        // These clicks start a round before Extras opens, so the LED panel has proposals to end.
        game.Run("click MainPlay", "click PlayMode", "click PlayModeItem(Clone)", "click PlayStart", "click QStart", "click QStart", "click PlayBack", "click MainExtras");
        var leds = Game.Find<LedControlUI>("ExtrasLedsUI");
        leds.InitLeds(2);
        // Two direct calls on two LEDs turn both off and leave nothing remaining, but they must
        // not end the round on their own: the window is only checked not to be Question.
        leds.OnClickLedPanel();
        leds.OnClickLedPanel();
        Assert.Equal(new[] { "LedOff", "LedOff" }, leds.mySprites.Select(l => l.sprite.name));
        Assert.False(leds.IsRemaining());
        Assert.NotEqual(WindowsController.TypeWindows.Question, CS1.myWC.window);
        // Only these clicks through the game end the round: the Score window opens and the end
        // sound is printed exactly once.
        game.Run("click ExtrasLedsUIPanel", "click ExtrasLedsUIPanel");
        Assert.Equal(WindowsController.TypeWindows.Score, CS1.myWC.window);
        Assert.False(CS1.myWC.myQuestions.IsProposalRunning);
        Assert.Single(Regex.Matches(game.Output.ToString(), "sound: end\n"));
    }

    [Fact]
    public void TimedTextClearsAfterThreeSeconds()
    {
        using var game = Extras();
        Assert.Contains("ExtrasTimed: Settings saved", game.Show());
        game.Run("wait 2.5");
        // The text is still shown at 2.5 s and gone at 3.1 s, and reopening Extras does not bring
        // it back.
        Assert.Contains("ExtrasTimed", game.Show());
        game.Run("wait 0.6");
        Assert.DoesNotContain("ExtrasTimed", game.Show());
        game.Run("click ExtrasBack", "click MainExtras");
        Assert.DoesNotContain("ExtrasTimed", game.Show());
    }

    [Fact]
    public void EnglishListPresetsTogglesFrequencyAndDraws()
    {
        using var game = Extras();
        game.Run("click ExtrasEnglish");
        var en = Game.Find<DisplayWordsEn>("English");
        // Before any filter is chosen, every word counts.
        Assert.Equal(en.myWords.Length, en.count);
        game.Run("click EnFilter");
        Assert.Equal(2400f, en.frequencyEn, 1);
        Assert.Equal(36, en.count);
        // Two more clicks on EnFilter move on to the preset with frequency 55, animals on and 21
        // words.
        game.Run("click EnFilter", "click EnFilter");
        Assert.Equal((55f, true, 21), (en.frequencyEn, en.IsAnimalEn, en.count));
        game.Run("click EnVerb");
        Assert.Equal((true, true, false), (en.IsNounEn, en.IsVerbEn, en.IsAnimalEn));
        game.Run("click EnFrequency 0.5");
        Assert.Equal(1000f, en.frequencyEn, 1);
        Assert.Contains("EnFrequencyText: Frequency 1000", game.Show());
        int[] drawn = en.GetRandomWord(en.count);
        Assert.Equal(en.count, drawn.Distinct().Count());
        // The draw asks for two more words than there are and runs in a Task, so a hang fails the
        // test after 5 s instead of blocking it; only count distinct words can come back.
        Task<int[]> more = Task.Run(() => en.GetRandomWord(en.count + 2));
        Assert.True(more.Wait(5000));
        Assert.Equal(en.count, more.Result.Distinct().Count());
        game.Run("click EnOK");
        Assert.Equal(WindowsController.TypeWindows.Main, CS1.myWC.window);
        // EnOK returns to the Main window and removes the Extras object.
        Assert.Null(GameObject.Find("Extras"));
    }

    [Fact]
    public void EnglishThresholdIsStrict()
    {
        using var game = Extras();
        game.Run("click ExtrasEnglish");
        var en = Game.Find<DisplayWordsEn>("English");
        en.frequencyEn = 3000;
        // DoDisplay rebuilds myFilteredWords for the new frequency; only its first count entries
        // are the words shown.
        en.DoDisplay();
        Assert.DoesNotContain(en.myFilteredWords.Take(en.count), i => en.myWords[i].Name == "cat");
        Assert.Contains(en.myFilteredWords.Take(en.count), i => en.myWords[i].Name == "horse");
    }

    [Fact]
    public void SiteLinksOpen()
    {
        using var game = new Game();
        game.Run("click MainSite", "click MainPrivacy");
        // Both links must be printed in the order they were clicked.
        Assert.Contains("open link: https://games.example/index.html\nopen link: https://games.example/PasswordPrivacyPolicy.php", game.Output.ToString());
    }

    [Fact]
    public void Utf8AnalysisFileIsMadeInTheDataFolder()
    {
        using var game = new Game();
        CS1.myLD.InitAnalyzeUtf8Bytes();
        CS1.myLD.CloseAnalyzeUtf8Bytes();
        // Opening and closing the analysis with nothing logged leaves a file holding only the
        // three-byte UTF-8 byte order mark.
        Assert.Equal(new byte[] { 0xEF, 0xBB, 0xBF }, File.ReadAllBytes(Path.Combine(game.Folder, "AnalyzeUtf8Bytes-LangDico.txt")));
    }

    static TextMeshPro Line(string text)
    {
        // The RectTransform is needed because ForceMeshUpdate reads the rect's sizeDelta through a
        // cast of transform.
        var tmp = new GameObject("line", typeof(RectTransform)).AddComponent<TextMeshPro>();
        tmp.text = text;
        tmp.ForceMeshUpdate();
        return tmp;
    }

    [Fact]
    public void MixedHebrewAndLatinLinesComeOutInVisualOrder()
    {
        var text = new GameObject("text").AddComponent<textAdjust>();
        var rtl = new GameObject("rtl").AddComponent<rtlTextAdjust>();
        Assert.True(text.IsHebrewInText("abc ש") && rtl.IsHebrewInText("ש"));
        Assert.False(text.IsHebrewInText("abc") || rtl.IsHebrewInText("abc"));
        TextMeshPro latinFirst = Line("שלום world"), hebrewFirst = Line("שלום עולם גדול hi");
        text.UpdateForHebrew(latinFirst);
        rtl.UpdateForHebrew(hebrewFirst);
        // Each Hebrew word comes out with its letters reversed, and a space is added after each
        // word: "שלום world" becomes the reversed Hebrew word, then "world ".
        Assert.Equal("םולש world ", latinFirst.text);
        Assert.Equal("hi לודג םלוע םולש  ", hebrewFirst.text);
        TextMeshPro again = Line("שלום world");
        rtl.UpdateForHebrew(again);
        // Both helpers must give the same result for the same line, and two-letter Hebrew words
        // are reversed too.
        Assert.Equal(latinFirst.text, again.text);
        TextMeshPro shortWords = Line("של עם"), shortWordsRtl = Line("של עם");
        text.UpdateForHebrew(shortWords);
        rtl.UpdateForHebrew(shortWordsRtl);
        Assert.Equal(("םע לש  ", "םע לש  "), (shortWords.text, shortWordsRtl.text));
    }
}
