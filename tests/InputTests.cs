/*
 * Drives input and layout from a started Game. Input fields and Screen sizes are set by hand and
 * Host.Frame is stepped. The tests cover taps and keys, buttons held back by a dialog, swipes,
 * several fingers at once, and how objects are sized and placed for a given window.
 */
using System.Linq;
using System.Text.RegularExpressions;
using TMPro;
using UnityEngine;
using Xunit;

/// <summary>Jobs 11 and 12: input of every kind and the layout on any window size.</summary>
public class InputTests
{
    [Fact]
    public void TouchAndKeysReachTheGame()
    {
        using var game = new Game();
        game.Run("touch MainOptions");
        Assert.Equal(WindowsController.TypeWindows.Options, CS1.myWC.window);
        // Shift held with "Q" typed must reach CS1.myIC as lower-case 'q' with nFlags 4, so the
        // shift is carried as a flag and not in the character.
        Input.SetKey(KeyCode.LeftShift, true);
        Input.inputString = "Q";
        Host.Frame();
        Assert.Equal(('q', 4), ((char)CS1.myIC.keyIn, CS1.myIC.nFlags));
    }

    [Fact]
    public void DialogHoldsPlainTapsBackButTapsOfTheirKindGoThrough()
    {
        using var game = new Game();
        // While a dialog runs, a plain button and one marked IsBonus are both held back, so the
        // window is still Main after both clicks. A button marked IsIndicator still acts, and so
        // does OptHome once it is marked IsOption.
        CS1.IsDialogRunning = true;
        meshAdjustNew options = Game.Find<meshAdjustNew>("MainOptions");
        game.Run("click MainOptions");
        options.IsBonus = true;
        game.Run("click MainOptions");
        Assert.Equal(WindowsController.TypeWindows.Main, CS1.myWC.window);
        options.IsBonus = false;
        options.IsIndicator = true;
        game.Run("click MainOptions");
        Assert.Equal(WindowsController.TypeWindows.Options, CS1.myWC.window);
        Game.Find<meshAdjustNew>("OptHome").IsOption = true;
        game.Run("click OptHome");
        Assert.Equal(WindowsController.TypeWindows.Main, CS1.myWC.window);
    }

    /// <summary>
    /// Presses at (x0, y0) and releases at (x1, y1), given as fractions of the screen. It holds for
    /// about the given seconds in steps of Host.FrameTime, then returns the swipe CS1.myIC holds
    /// after the release frame.
    /// </summary>
    static SwipeType Swipe(float x0, float y0, float x1, float y1, float seconds)
    {
        Input.mousePosition = new Vector3(x0 * Screen.width, y0 * Screen.height);
        Input.SetMouseButton(0, true);
        for (float t = 0; t < seconds; t += Host.FrameTime) Host.Frame();
        Input.mousePosition = new Vector3(x1 * Screen.width, y1 * Screen.height);
        Input.SetMouseButton(0, false);
        Host.Frame();
        return CS1.myIC.isSwipe;
    }

    [Fact]
    public void SwipesInEachDirectionAndNoneWhenTooSlow()
    {
        using var game = new Game();
        // A move of 0.4 across with 0.02 of drift still counts as Right, and screen y grows
        // upward, so 0.1 to 0.5 is Up.
        Assert.Equal(SwipeType.Right, Swipe(0.1f, 0.03f, 0.5f, 0.05f, 0.3f));
        Assert.Equal(SwipeType.Left, Swipe(0.5f, 0.03f, 0.1f, 0.03f, 0.3f));
        Assert.Equal(SwipeType.Up, Swipe(0.03f, 0.1f, 0.05f, 0.5f, 0.3f));
        Assert.Equal(SwipeType.Down, Swipe(0.03f, 0.5f, 0.03f, 0.1f, 0.3f));
        // The same move held for 1.2 seconds gives None, and so does 0.4 across with 0.17 of
        // drift. The window is still Main after all six.
        Assert.Equal(SwipeType.None, Swipe(0.1f, 0.03f, 0.5f, 0.03f, 1.2f));
        Assert.Equal(SwipeType.None, Swipe(0.1f, 0.03f, 0.5f, 0.2f, 0.3f));
        Assert.Equal(WindowsController.TypeWindows.Main, CS1.myWC.window);
    }

    [Fact]
    public void SecondFingerSendsTheForcedReleaseOnce()
    {
        using var game = new Game();
        Touch Finger(int id, TouchPhase phase) => new Touch { position = new Vector2(20 + id, 20), phase = phase };
        // Five frames: one finger down, a second finger joining and leaving while the first stays,
        // the first lifting, then a new finger down. The action log must hold "-LUD " and "-LUU "
        // once each and "-LDD " three times.
        foreach (Touch[] touches in new[]
        {
            new[] { Finger(0, TouchPhase.Began) },
            new[] { Finger(0, TouchPhase.Stationary), Finger(1, TouchPhase.Began) },
            new[] { Finger(0, TouchPhase.Stationary), Finger(1, TouchPhase.Ended) },
            new[] { Finger(0, TouchPhase.Ended) },
            new[] { Finger(2, TouchPhase.Began) },
        })
        {
            Input.touches = touches;
            Host.Frame();
        }
        Assert.Single(Regex.Matches(CS1.myIC.allActions, "-LUD "));
        Assert.Single(Regex.Matches(CS1.myIC.allActions, "-LUU "));
        Assert.Equal(3, Regex.Matches(CS1.myIC.allActions, "-LDD ").Count);
    }

    [Fact]
    public void LayoutFollowsTheWindowSize()
    {
        using var game = new Game();
        // At start-up MainPlay is 0.3 of twice 5, widened by 1280 / 720, about 5.33. In an 800 by
        // 800 window RealScreenSize is (5, 5) and the width is 3.
        Assert.Equal(0.3f * 2 * 5 * 1280 / 720, Game.Find<meshAdjustNew>("MainPlay").myRect.Width(), 3);
        game.Run("screen 800 800");
        Assert.Equal(new Vector3(5, 5, 0), CS1.myLD.RealScreenSize);
        Assert.Equal(3f, Game.Find<meshAdjustNew>("MainPlay").myRect.Width(), 3);
        // The label is 0.9 of its button's width of 3.
        Assert.Equal(3f, Game.Find<rtlTextAdjust>("MainPlayLabel").myRect.Width() / 0.9f, 3);
        Assert.Equal(-3.8f, Game.Find<meshAdjustNew>("MainSite").myRect.Center().y, 3);
        // With ScreenRatioVertic set to 2, an 800 by 600 window gives a ScreenSize of 800 by 400,
        // the height being the width over 2 and not the window's 600.
        CS1.myLD.ScreenRatioVertic = 2;
        game.Run("screen 800 600");
        Assert.Equal(new Vector2(800, 400), CS1.myLD.ScreenSize);
    }

    [Fact]
    public void PortraitBackgroundIsCentredOrPinnedToItsSide()
    {
        using var game = new Game();
        game.Run("screen 400 800");
        var background = Game.Find<spriteAdjust>("Background");
        // In a 400 by 800 window, Center places the background at x 0, Left at 2.5 and Right at
        // -2.5, one the mirror of the other.
        foreach (var (anchor, x) in new[] { (spriteAdjust.imagePos.Center, 0f), (spriteAdjust.imagePos.Left, 2.5f), (spriteAdjust.imagePos.Right, -2.5f) })
        {
            background.myPosPortrait = anchor;
            background.SetImagePos();
            Assert.Equal(x, background.transform.position.x, 3);
        }
        // AdjustYFactor 2 gives GetObjScale 10 in this window.
        background.AdjustYFactor = 2;
        Assert.Equal(10f, background.GetObjScale(), 3);
    }

    /// <summary>
    /// Creates a RectTransform object under Main with the text component TText and the adjuster T.
    /// It then sets T's public TextDico field by reflection, so all three adjuster types are built
    /// by one method. GetField returns null when T has no such public field, and SetValue then
    /// throws.
    /// </summary>
    static T Adjuster<TText, T>(string key) where TText : Component where T : Component
    {
        var go = new GameObject(typeof(T).Name, typeof(RectTransform));
        go.transform.SetParent(Commands.Find("Main").transform, false);
        go.AddComponent<TText>();
        T adjuster = go.AddComponent<T>();
        typeof(T).GetField("TextDico").SetValue(adjuster, key);
        return adjuster;
    }

    [Fact]
    public void NewAdjustersLayOutOnTheirFirstFrameWithoutARedraw()
    {
        using var game = new Game();
        var mesh = new GameObject("mesh");
        mesh.transform.SetParent(Commands.Find("Main").transform, false);
        mesh.AddComponent<SpriteRenderer>().sprite = Scene.Placeholder("blank");
        var adjust = mesh.AddComponent<meshAdjustNew>();
        var texts = new Component[] { Adjuster<RTLTMPro.RTLTextMeshPro3D, rtlTextAdjust>("$BtnPlay"), Adjuster<TextMeshPro, textAdjust>("$BtnPlay"), Adjuster<TextMeshProUGUI, textAdjustUI>("$BtnPlay") };
        // Objects added after start-up must be laid out by the next Host.Frame alone. The mesh
        // centres at -0.9 of RealScreenSize.x, and each of the three text adjusters shows "Play"
        // for "$BtnPlay" under the default en-US culture.
        Host.Frame();
        Assert.Equal(-0.9f * CS1.myLD.RealScreenSize.x, adjust.myRect.Center().x, 3);
        Assert.All(texts, t => Assert.Equal("Play", t.GetComponent<TMP_Text>().text));
    }

    [Fact]
    public void TextGroupTakesItsSmallestFontSize()
    {
        using var game = new Game();
        // The three main labels share one font size, the smallest of the group.
        float[] sizes = new[] { "MainPlay", "MainOptions", "MainQuit" }.Select(n => Game.Find<TMP_Text>(n + "Label").fontSize).ToArray();
        Assert.Equal(sizes[0], sizes[1]);
        Assert.Equal(sizes[0], sizes[2]);
        TMP_Text quit = Game.Find<TMP_Text>("MainQuitLabel");
        // Auto sizing one label lets its own size grow past the shared one, while textGroupSize[0]
        // keeps the shared value.
        quit.enableAutoSizing = true;
        quit.ForceMeshUpdate();
        Assert.True(quit.fontSize > sizes[0]);
        Assert.Equal(sizes[0], CS1.myLD.textGroupSize[0]);
    }
}
