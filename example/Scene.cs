/*
 * Builds the game's object hierarchy in code. It creates a camera, the Sudoku1, LangDico and
 * InputController roots, a canvas holding WindowsController and one node per window, a sprite
 * background, and an inactive Extras root. Small helpers create nodes with a sprite or a text plus
 * the layout component that places them, set the fields an inspector would, and attach click
 * handlers as myEvent listeners. Build then fills each window with its own method, and the order
 * matters: theBlank must exist before any mesh, BuildDico sets wc.myDisplayWords before
 * BuildMotPasse reads it, BuildMain creates the MotDePasse that BuildMotPasse fills, and
 * BuildQuestion sets wc.myQuestions before BuildScore takes it.
 */
using System.Reflection;
using RTLTMPro;
using TMPro;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

/// <summary>
/// The scene as Unity would load it, built in code: the objects, their components, the values an
/// inspector would hold, the event wiring, and blank placeholders for the art and the sounds.
/// Margins and sizes are fractions of the screen (or of the parent element).
/// </summary>
public static class Scene
{
    /// <summary>
    /// The one white sprite given to every mesh, toggle face and the background; Program.Show
    /// leaves its name, Blank, out of the listing.
    /// </summary>
    static Sprite theBlank;
    /// <summary>
    /// Text position used by Text when the caller passes none.
    /// </summary>
    const spriteAdjust.imagePos Center = spriteAdjust.imagePos.Center;

    /// <summary>
    /// Fills a texture of the given size with opaque white and wraps it in a sprite pivoted at its
    /// centre at 100 pixels per unit, so the default 100 by 100 sprite spans one world unit. The
    /// name is what Program.Show prints in brackets.
    /// </summary>
    public static Sprite Placeholder(string name, int width = 100, int height = 100)
    {
        var texture = new Texture2D(width, height);
        var pixels = new Color32[width * height];
        for (int i = 0; i < pixels.Length; i++) pixels[i] = new Color32(255, 255, 255, 255);
        texture.SetPixels32(pixels);
        Sprite sprite = Sprite.Create(texture, new Rect(0, 0, width, height), new Vector2(0.5f, 0.5f), 100f);
        sprite.name = name;
        return sprite;
    }

    /// <summary>
    /// With isRect the object is created with a RectTransform, which the text and UI components
    /// here are given. SetParent with worldPositionStays false keeps the local transform values
    /// instead of adjusting them to hold a world position. A null parent leaves the object at the
    /// root.
    /// </summary>
    static GameObject Node(string name, Transform parent, bool isRect = false)
    {
        GameObject go = isRect ? new GameObject(name, typeof(RectTransform)) : new GameObject(name);
        if (parent != null) go.transform.SetParent(parent, false);
        return go;
    }

    /// <summary>
    /// MX and MY set the margin and SX and SY the size, as fractions of the full screen, or of the
    /// parent element with inParent. Example: Button makes its label with 0.5, 0.5, 0.9 and 0.8 and
    /// inParent, so the label gets 90 percent of the button's width and 80 percent of its height.
    /// keepRatio is stored as KeepRatio.
    /// </summary>
    static meshAdjustNew Mesh(string name, Transform parent, float mx, float my, float sx, float sy, bool inParent = false, bool keepRatio = false)
    {
        GameObject go = Node(name, parent);
        go.AddComponent<SpriteRenderer>().sprite = theBlank;
        var mesh = go.AddComponent<meshAdjustNew>();
        mesh.myMargin = new Vector2(mx, my);
        mesh.mySize = new Vector2(sx, sy);
        mesh.theParent = inParent ? spriteAdjust.imageParent.Parent : spriteAdjust.imageParent.FullScreen;
        mesh.KeepRatio = keepRatio;
        mesh.UseSubRender = false;
        return mesh;
    }

    /// <summary>
    /// Each text is a black RTLTextMeshPro3D with an rtlTextAdjust holding the key in TextDico. The
    /// group goes into GroupSize, -1 when none is given; related controls share one number, such as
    /// 8 for every drop-down of the play window.
    /// </summary>
    static rtlTextAdjust Text(string name, Transform parent, string key, float mx, float my, float sx, float sy, bool inParent = false, int group = -1, spriteAdjust.imagePos pos = Center)
    {
        GameObject go = Node(name, parent, true);
        go.AddComponent<RTLTextMeshPro3D>().color = Color.black;
        var text = go.AddComponent<rtlTextAdjust>();
        text.TextDico = key;
        text.myMargin = new Vector2(mx, my);
        text.mySize = new Vector2(sx, sy);
        text.theParent = inParent ? spriteAdjust.imageParent.Parent : spriteAdjust.imageParent.FullScreen;
        text.GroupSize = group;
        text.theTextPos = pos;
        return text;
    }

    /// <summary>
    /// Every title uses the same margin 0.5, 0.06, size 0.8 by 0.09 of the screen and group 1, with
    /// ColorControl flagged IsTitle.
    /// </summary>
    static rtlTextAdjust Title(string name, Transform parent, string key)
    {
        rtlTextAdjust title = Text(name, parent, key, 0.5f, 0.06f, 0.8f, 0.09f, false, 1);
        title.gameObject.AddComponent<ColorControl>().IsTitle = true;
        return title;
    }

    /// <summary>
    /// Listeners are added in the order given, so MainExtras switches window before activating
    /// Extras. The label child is named NAME plus Label, and Program.Show reads the button's text
    /// from it. With no actions there are no listeners, and Program does not count the button as
    /// clickable until one is added, as BuildExtras does for its colour buttons.
    /// </summary>
    static meshAdjustNew Button(string name, Transform parent, string key, float mx, float my, float sx, float sy, int group, params UnityAction[] actions)
    {
        meshAdjustNew button = Mesh(name, parent, mx, my, sx, sy);
        foreach (UnityAction action in actions) button.myEvent.AddListener(action);
        Text(name + "Label", button.transform, key, 0.5f, 0.5f, 0.9f, 0.8f, true, group);
        button.gameObject.AddComponent<ColorControl>().IsButton = true;
        return button;
    }

    /// <summary>
    /// Builds the icon as a mesh root holding a ratio-keeping photo with its own frame, a frame
    /// over the whole icon and a name text. These parts go to PlayerIconController, which also gets
    /// a copy of the root's margin and size.
    /// </summary>
    static PlayerIconController Icon(string name, Transform parent, float mx, float my, float sx, float sy, bool inParent = false)
    {
        meshAdjustNew root = Mesh(name, parent, mx, my, sx, sy, inParent);
        meshAdjustNew photo = Mesh(name + "Photo", root.transform, 0.5f, 0.4f, 1f, 0.8f, true, true);
        Mesh(name + "PhotoFrame", photo.transform, 0.5f, 0.5f, 1f, 1f, true, true);
        meshAdjustNew frame = Mesh(name + "Frame", root.transform, 0.5f, 0.5f, 1f, 1f, true);
        rtlTextAdjust label = Text(name + "Name", root.transform, "", 0.5f, 0.5f, 1f, 0.2f, true, 3);
        var icon = root.gameObject.AddComponent<PlayerIconController>();
        icon.myObject = root;
        icon.myPhotoInstant = photo;
        icon.myNameCadre = frame;
        icon.myPhotoInstantSprite = photo.GetComponent<SpriteRenderer>();
        icon.myRtlText = label;
        icon.myMargin = root.myMargin;
        icon.mySize = root.mySize;
        return icon;
    }

    /// <summary>
    /// Every drop-down box has the same size, 0.23 by 0.07. Inside sit a left-aligned label, a
    /// value text over a value box, an arrow and three item templates named First, Item and Last. A
    /// click on the box calls DropDownActivate.
    /// </summary>
    static DropDownControlNew DropDown(string name, Transform parent, string refDico, DropDownControlNew.myParam param, float mx, float my, int group)
    {
        meshAdjustNew box = Mesh(name, parent, mx, my, 0.23f, 0.07f);
        box.IsDropDown = true;
        var control = box.gameObject.AddComponent<DropDownControlNew>();
        control.theParam = param;
        control.refDico = refDico;
        control.allGroupSize = group;
        control.theTextMain = Text(name + "Label", box.transform, "", 0.02f, 0.5f, 0.4f, 0.8f, true, group, spriteAdjust.imagePos.Left);
        control.theTextData = Text(name + "Value", box.transform, "", 0.65f, 0.5f, 0.5f, 0.8f, true, group);
        control.theRectData = Mesh(name + "ValueBox", box.transform, 0.65f, 0.5f, 0.5f, 0.9f, true);
        control.theRectArrow = Mesh(name + "Arrow", box.transform, 0.95f, 0.5f, 0.08f, 0.6f, true, true);
        control.DropUpObj = Item(name + "First", box.transform, group);
        control.DropMiddleObj = Item(name + "Item", box.transform, group);
        control.DropDownObj = Item(name + "Last", box.transform, group);
        box.myEvent.AddListener(control.DropDownActivate);
        box.gameObject.AddComponent<ColorControl>().IsButton = true;
        return control;
    }

    /// <summary>
    /// An item template is a text with a box child, both flagged IsDropDown, at margin 0.65, 1.5 of
    /// the drop-down.
    /// </summary>
    static GameObject Item(string name, Transform parent, int group)
    {
        rtlTextAdjust item = Text(name, parent, "", 0.65f, 1.5f, 0.5f, 0.7f, true, group);
        item.IsDropDown = true;
        Mesh(name + "Box", item.transform, 0.5f, 0.5f, 1f, 1f, true).IsDropDown = true;
        return item.gameObject;
    }

    /// <summary>
    /// The root is a plain node carrying Slider100ControlNew, with the bar as its child, so
    /// Program.IsClickable finds the bar through its parent's myBar. The cursor starts at margin 0
    /// of the bar. The title and value texts sit at -1.2 of the bar's height, left- and
    /// right-aligned, and the limits text spans 1.1 by 4 of it.
    /// </summary>
    static Slider100ControlNew Slider(string name, Transform parent, string key, Slider100ControlNew.mySliderParam param, float mx, float my, float width, int group)
    {
        GameObject root = Node(name, parent);
        meshAdjustNew bar = Mesh(name + "Bar", root.transform, mx, my, width, 0.03f);
        bar.gameObject.AddComponent<ColorControl>().IsSlider = true;
        var slider = root.AddComponent<Slider100ControlNew>();
        slider.theParam = param;
        slider.allGroupSize = group;
        slider.myBar = bar;
        slider.myCursor = Mesh(name + "Cursor", bar.transform, 0f, 0.5f, 0.03f, 2.5f, true);
        slider.myRtlText = Text(name + "Title", bar.transform, key, 0f, -1.2f, 0.5f, 1.6f, true, group, spriteAdjust.imagePos.Left);
        slider.myRtlTextExt = Text(name + "Value", bar.transform, "", 1f, -1.2f, 0.3f, 1.6f, true, group, spriteAdjust.imagePos.Right);
        slider.myRtlLimits = Text(name + "Limits", bar.transform, "", 0.5f, 0.5f, 1.1f, 4f, true);
        return slider;
    }

    /// <summary>
    /// The toggle face is the root's own SpriteRenderer, and its On and Off renderers are children
    /// sharing the blank sprite. Each click runs ToogleSelect first and words.OnToggle second, in
    /// listener order. Every toggle and its label use group 4.
    /// </summary>
    static ToogleControl Toggle(string name, Transform parent, string key, ToogleControl.myParam param, float mx, float my, DisplayWords words)
    {
        meshAdjustNew root = Mesh(name, parent, mx, my, 0.04f, 0.05f);
        var toggle = root.gameObject.AddComponent<ToogleControl>();
        toggle.theParam = param;
        toggle.refDico = key;
        toggle.allGroupSize = 4;
        toggle.OnColor = new Color(0.3f, 0.7f, 0.3f);
        toggle.OffColor = new Color(0.6f, 0.6f, 0.6f);
        toggle.Toogle = root.GetComponent<SpriteRenderer>();
        toggle.ToogleOn = Node(name + "On", root.transform).AddComponent<SpriteRenderer>();
        toggle.ToogleOff = Node(name + "Off", root.transform).AddComponent<SpriteRenderer>();
        toggle.ToogleOn.sprite = toggle.ToogleOff.sprite = theBlank;
        toggle.myText = Text(name + "Label", root.transform, "", 1.3f, 0.5f, 4f, 1f, true, 4, spriteAdjust.imagePos.Left);
        root.myEvent.AddListener(toggle.ToogleSelect);
        root.myEvent.AddListener(words.OnToggle);
        return toggle;
    }

    /// <summary>
    /// Creates a RectTransform node and adds the one component asked for.
    /// </summary>
    static T Ui<T>(string name, Transform parent) where T : Component => Node(name, parent, true).AddComponent<T>();

    static TextMeshProUGUI UiText(string name, Transform parent, string text)
    {
        var label = Ui<TextMeshProUGUI>(name, parent);
        label.text = text;
        return label;
    }

    /// <summary>
    /// Options are appended in argument order, so an option's index equals its position among the
    /// arguments.
    /// </summary>
    static TMP_Dropdown UiDropDown(string name, Transform parent, params string[] options)
    {
        var dropDown = Ui<TMP_Dropdown>(name, parent);
        foreach (string option in options) dropDown.options.Add(new TMP_Dropdown.OptionData(option));
        return dropDown;
    }

    /// <summary>
    /// Sets an instance field by name, public or not, through reflection. An unknown name makes
    /// GetField return null, and the call then throws a NullReferenceException. BuildExtras fills
    /// DropdownSample's text and drop-down fields this way.
    /// </summary>
    static void SetField(object target, string field, object value) =>
        target.GetType().GetField(field, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public).SetValue(target, value);

    /// <summary>Builds the whole scene; the frames then start it.</summary>
    public static void Build()
    {
        // Created first because every Mesh call puts it on a SpriteRenderer.
        theBlank = Placeholder("Blank");

        // The camera sits at z -10 and the background at z 1, so points at z 0, where Program aims
        // its pointer, lie between them.
        Node("Main Camera", null).AddComponent<Camera>().transform.position = new Vector3(0, 0, -10);
        var sudoku = Node("Sudoku", null).AddComponent<Sudoku1>();
        var langDico = Node("LangDico", null).AddComponent<LangDico>();
        var input = Node("InputController", null).AddComponent<InputController>();
        GameObject canvas = Node("Canvas UI", null);
        var wc = canvas.AddComponent<WindowsController>();
        sudoku.theLangDico = langDico.gameObject;
        sudoku.theInputController = input.gameObject;
        sudoku.theGameObject = canvas;

        wc.mySource = canvas.AddComponent<AudioSource>();
        // Each sound is a one-sample, one-channel, non-streamed AudioClip at 44100 Hz, stored in
        // its WindowsController field.
        wc.clipStart = AudioClip.Create("start", 1, 1, 44100, false);
        wc.clipOK = AudioClip.Create("ok", 1, 1, 44100, false);
        wc.clipNOK = AudioClip.Create("pass", 1, 1, 44100, false);
        wc.clipEnd = AudioClip.Create("end", 1, 1, 44100, false);
        wc.clipVictory = AudioClip.Create("victory", 1, 1, 44100, false);
        wc.clipProposal = AudioClip.Create("proposal", 1, 1, 44100, false);
        wc.clipClick = AudioClip.Create("click", 1, 1, 44100, false);

        GameObject background = Node("Background", null);
        background.transform.position = new Vector3(0, 0, 1);
        background.AddComponent<SpriteRenderer>().sprite = theBlank;
        background.AddComponent<spriteAdjust>();
        background.AddComponent<ColorControl>().IsBackGround = true;
        wc.myBackground = background.GetComponent<SpriteRenderer>();

        // Each window is an empty node under the canvas; WindowsController receives all of them
        // before any Build method fills one.
        wc.WindowMain = Node("Main", canvas.transform);
        wc.WindowOptions = Node("Options", canvas.transform);
        wc.WindowMotPasse = Node("MotPasse", canvas.transform);
        wc.WindowPlayers = Node("Players", canvas.transform);
        wc.WindowDico = Node("Dico", canvas.transform);
        wc.WindowRules = Node("Rules", canvas.transform);
        wc.WindowQuestion = Node("Question", canvas.transform);
        wc.WindowScore = Node("Score", canvas.transform);
        // Extras is its own root and starts inactive, so Program's walk skips it until the main
        // menu's Extras button activates it.
        GameObject extras = Node("Extras", null);
        extras.SetActive(false);

        BuildDico(wc, sudoku);
        BuildMain(wc, langDico, extras);
        BuildOptions(wc, langDico);
        BuildMotPasse(wc);
        BuildPlayers(wc);
        BuildRules(wc);
        BuildQuestion(wc);
        BuildScore(wc);
        BuildExtras(wc, extras);
    }

    /// <summary>
    /// The MotDePasse component lives on the play window but is created here so that the Play
    /// button can call its OnParam; BuildMotPasse later fills it through wc.myMotDePasse. The menu
    /// buttons are stacked from y 0.2 to 0.7 in steps of 0.1, and the bottom row uses group 2.
    /// </summary>
    static void BuildMain(WindowsController wc, LangDico langDico, GameObject extras)
    {
        Transform w = wc.WindowMain.transform;
        Title("MainTitle", w, "$MainTitle");
        var motDePasse = wc.WindowMotPasse.AddComponent<MotDePasse>();
        wc.myMotDePasse = motDePasse;
        Button("MainPlay", w, "$BtnPlay", 0.5f, 0.2f, 0.3f, 0.08f, 0, motDePasse.OnParam);
        Button("MainOptions", w, "$BtnOptions", 0.5f, 0.3f, 0.3f, 0.08f, 0, () => wc.SetWindow(2));
        Button("MainPlayers", w, "$BtnPlayers", 0.5f, 0.4f, 0.3f, 0.08f, 0, () => wc.SetWindow(4));
        Button("MainWords", w, "$BtnWords", 0.5f, 0.5f, 0.3f, 0.08f, 0, () => wc.SetWindow(5));
        Button("MainRules", w, "$BtnRules", 0.5f, 0.6f, 0.3f, 0.08f, 0, () => wc.SetWindow(6));
        Button("MainQuit", w, "$BtnQuit", 0.5f, 0.7f, 0.3f, 0.08f, 0, wc.Quit);
        Button("MainSite", w, "$BtnSite", 0.2f, 0.88f, 0.25f, 0.07f, 2, langDico.OpenPelsatoSite);
        Button("MainPrivacy", w, "$BtnPrivacy", 0.5f, 0.88f, 0.25f, 0.07f, 2, langDico.OpenPPSite);
        Button("MainExtras", w, "$ExtrasTitle", 0.8f, 0.88f, 0.25f, 0.07f, 2, () => wc.SetWindow(0), () => extras.SetActive(true));
    }

    /// <summary>
    /// The three drop-downs sit at x 0.13, 0.38 and 0.63, 0.25 apart, with the colour button at
    /// 0.88. The six player icons start at x 0.07 and step by 0.075, so the last one is at 0.445.
    /// The photo part gives SnapShotController its sprites, a preview mesh, a bar with a knob
    /// child, four buttons and six player thumbnails.
    /// </summary>
    static void BuildOptions(WindowsController wc, LangDico langDico)
    {
        Transform w = wc.WindowOptions.transform;
        Title("OptionsTitle", w, "$OptionsTitle");
        langDico.langDD = DropDown("OptLanguage", w, "$DDLang", DropDownControlNew.myParam.Lang, 0.13f, 0.16f, 5);
        DropDown("OptColour", w, "$DDColor", DropDownControlNew.myParam.colorMode, 0.38f, 0.16f, 5);
        DropDown("OptPlayers", w, "$DDPlayers", DropDownControlNew.myParam.NbPlayers, 0.63f, 0.16f, 5);
        Button("OptColourNext", w, "$BtnColor", 0.88f, 0.16f, 0.15f, 0.07f, 2, wc.SetNewColor);
        wc.myColorNumber = Text("OptColourNumber", w, "0", 0.88f, 0.24f, 0.1f, 0.05f);
        Slider("OptSound", w, "$SoundTitle", Slider100ControlNew.mySliderParam.Sound, 0.3f, 0.42f, 0.4f, 7).myCurveFactor = 100f;

        GameObject players = Node("OptPlayersIcons", w);
        var options = players.AddComponent<OptionController>();
        wc.myOptionController = options;
        var icons = new PlayerIconController[6];
        for (int i = 0; i < 6; i++) icons[i] = Icon("OptPlayer" + (i + 1), players.transform, 0.07f + 0.075f * i, 0.62f, 0.06f, 0.12f);
        options.myPlayer1 = icons[0]; options.myPlayer2 = icons[1]; options.myPlayer3 = icons[2];
        options.myPlayer4 = icons[3]; options.myPlayer5 = icons[4]; options.myPlayer6 = icons[5];
        Button("OptMix", w, "$BtnMix", 0.15f, 0.86f, 0.2f, 0.08f, 2, options.MixPlayers);
        // PlayerUpdate runs before the switch back to window 1.
        Button("OptHome", w, "$BtnBack", 0.4f, 0.86f, 0.2f, 0.08f, 2, wc.PlayerUpdate, () => wc.SetWindow(1));

        GameObject photo = Node("Photo", w);
        var snap = photo.AddComponent<SnapShotController>();
        wc.mySnapShotController = snap;
        snap.noneSprite = Placeholder("None");
        snap.cameraSprite = Placeholder("Camera");
        snap.imageCamera = snap.cameraSprite;
        snap.spriteAvatars = new Sprite[6];
        for (int i = 0; i < snap.spriteAvatars.Length; i++) snap.spriteAvatars[i] = Placeholder("Avatar" + (i + 1));
        snap.targetMeshAdjust = Mesh("PhotoPreview", photo.transform, 0.72f, 0.42f, 0.16f, 0.25f, false, true);
        snap.targetRenderer = snap.targetMeshAdjust.GetComponent<SpriteRenderer>();
        snap.myBarLeft = Mesh("PhotoBar", photo.transform, 0.6f, 0.42f, 0.02f, 0.25f);
        snap.myBarLeft.myEvent.AddListener(snap.OnClickArcCercleLeft);
        snap.myBarLeft.gameObject.AddComponent<ColorControl>().IsColCameraWheel = true;
        snap.myButton = Mesh("PhotoKnob", snap.myBarLeft.transform, 0.03f, 0.5f, 2f, 0.08f, true);
        Button("PhotoNone", photo.transform, "$PhotoNone", 0.6f, 0.62f, 0.1f, 0.06f, 6, snap.OnClickNoMode);
        Button("PhotoCamera", photo.transform, "$PhotoCamera", 0.72f, 0.62f, 0.1f, 0.06f, 6, snap.OnClickCameraMode);
        Button("PhotoAvatar", photo.transform, "$PhotoAvatar", 0.84f, 0.62f, 0.1f, 0.06f, 6, snap.OnClickAvatarMode);
        Button("PhotoRotate", photo.transform, "$PhotoRotate", 0.88f, 0.42f, 0.08f, 0.06f, 6, snap.OnClickCamera);
        snap.myTextComment = Text("PhotoComment", photo.transform, "", 0.72f, 0.26f, 0.3f, 0.05f);
        snap.myRtlTextComment = snap.myTextComment.GetComponent<RTLTextMeshPro3D>();
        snap.playersRenderer = new SpriteRenderer[6];
        snap.playersMeshAdjust = new meshAdjustNew[6];
        for (int i = 0; i < 6; i++)
        {
            // A copy of the loop index is captured because a for loop's variable is shared by
            // every closure; without it, every thumbnail would call OnClickPlayerIcon(6).
            int player = i;
            snap.playersMeshAdjust[i] = Mesh("PhotoPlayer" + (i + 1), photo.transform, 0.58f + 0.065f * i, 0.78f, 0.05f, 0.09f, false, true);
            snap.playersMeshAdjust[i].myEvent.AddListener(() => snap.OnClickPlayerIcon(player));
            snap.playersRenderer[i] = snap.playersMeshAdjust[i].GetComponent<SpriteRenderer>();
        }
    }

    /// <summary>
    /// The theme drop-down becomes wc.myDisplayWords.mySynchronizeFilter, so BuildDico must have
    /// run. The time and proposal drop-downs share the position 0.88, 0.18, each under its own
    /// node, and MotDePasse keeps those nodes as myTimeLimited and myProposalLimited.
    /// </summary>
    static void BuildMotPasse(WindowsController wc)
    {
        Transform w = wc.WindowMotPasse.transform;
        Title("PlayTitle", w, "$PlayTitle");
        DropDown("PlayMode", w, "$DDMode", DropDownControlNew.myParam.playMode, 0.13f, 0.18f, 8);
        wc.myDisplayWords.mySynchronizeFilter = DropDown("PlayTheme", w, "$DDTheme", DropDownControlNew.myParam.playTheme, 0.38f, 0.18f, 8);
        DropDown("PlayWords", w, "$DDWords", DropDownControlNew.myParam.WordRound, 0.63f, 0.18f, 8);
        wc.myMotDePasse.myTimeLimited = Node("PlayTimeLimited", w);
        DropDown("PlayTime", wc.myMotDePasse.myTimeLimited.transform, "$DDTime", DropDownControlNew.myParam.TimeRound, 0.88f, 0.18f, 8);
        wc.myMotDePasse.myProposalLimited = Node("PlayProposalLimited", w);
        DropDown("PlayProposals", wc.myMotDePasse.myProposalLimited.transform, "$DDProposals", DropDownControlNew.myParam.ProposalRound, 0.88f, 0.18f, 8);
        Button("PlayStart", w, "$BtnPlay", 0.35f, 0.86f, 0.2f, 0.08f, 2, wc.myMotDePasse.OnPlay);
        Button("PlayBack", w, "$BtnBack", 0.65f, 0.86f, 0.2f, 0.08f, 2, () => wc.SetWindow(1));
    }

    /// <summary>
    /// Six rows run from y 0.18 to 0.68 in steps of 0.1, each a numbered label beside an input
    /// field. Each field's InputRTLController gets the label, the field, its rect and a myVar cast
    /// from the row number, 1 to 6.
    /// </summary>
    static void BuildPlayers(WindowsController wc)
    {
        Transform w = wc.WindowPlayers.transform;
        Title("PlayersTitle", w, "$PlayersTitle");
        var players = wc.WindowPlayers.AddComponent<PlayersController>();
        var fields = new TMP_InputField[6];
        var labels = new RTLTextMeshPro3D[6];
        for (int i = 0; i < 6; i++)
        {
            rtlTextAdjust label = Text("PlayerLabel" + (i + 1), w, (i + 1).ToString(), 0.3f, 0.18f + 0.1f * i, 0.1f, 0.07f, false, 9);
            labels[i] = label.GetComponent<RTLTextMeshPro3D>();
            fields[i] = Ui<TMP_InputField>("PlayerName" + (i + 1), w);
            var input = fields[i].gameObject.AddComponent<InputRTLController>();
            input.myText = label;
            input.myInput = fields[i];
            input.myInputRect = (RectTransform)fields[i].transform;
            input.theParam = (InputRTLController.myVar)(i + 1);
            input.myMargin = new Vector2(0.55f, 0.5f);
            input.mySize = new Vector2(0.3f, 0.07f);
            input.allGroupSize = 9;
            // Both lambdas capture variables declared inside the loop body, so each row keeps its
            // own. Program's type command invokes onEndEdit, which reaches UpdateInput here.
            fields[i].onEndEdit.AddListener(_ => input.UpdateInput());
            fields[i].onValueChanged.AddListener(_ => players.OnTogglePlayers());
        }
        players.myPlayer1 = fields[0]; players.myPlayer2 = fields[1]; players.myPlayer3 = fields[2];
        players.myPlayer4 = fields[3]; players.myPlayer5 = fields[4]; players.myPlayer6 = fields[5];
        players.myActivePlayer1 = labels[0]; players.myActivePlayer2 = labels[1]; players.myActivePlayer3 = labels[2];
        players.myActivePlayer4 = labels[3]; players.myActivePlayer5 = labels[4]; players.myActivePlayer6 = labels[5];
        Button("PlayersMix", w, "$BtnMix", 0.35f, 0.86f, 0.2f, 0.08f, 2, players.MixPlayers);
        Button("PlayersBack", w, "$BtnBack", 0.65f, 0.86f, 0.2f, 0.08f, 2, () => wc.SetWindow(1));
    }

    /// <summary>
    /// One DisplayWords component serves as both wc.myDico and wc.myDisplayWords. Each language
    /// code gets a DicoData named Words_ plus the code, with the same frequencies and cube curve.
    /// Each DefPOS entry sets more flags than the one before: noun only; then adjective, noun and
    /// verb; then those plus adverb and determiner.
    /// </summary>
    static void BuildDico(WindowsController wc, Sudoku1 sudoku)
    {
        Transform w = wc.WindowDico.transform;
        var words = wc.WindowDico.AddComponent<DisplayWords>();
        wc.myDico = wc.myDisplayWords = words;
        sudoku.theDico = wc.WindowDico;
        string[] codes = { "en", "fr", "es", "it", "de", "pt", "nl", "pl", "ru", "uk" };
        words.myDicos = new DisplayWords.DicoData[codes.Length];
        for (int i = 0; i < codes.Length; i++)
            words.myDicos[i] = new DisplayWords.DicoData
            {
                dicoName = "Words_" + codes[i], freqEasy = 100, freqMedium = 30, freqDifficult = 5,
                myCurveType = Slider100ControlNew.curveType.Cube, myCurveFactor = 1000
            };
        words.myDefPOS = new[]
        {
            new DisplayWords.DefPOS { HasNoun = true },
            new DisplayWords.DefPOS { HasAdjective = true, HasNoun = true, HasVerb = true },
            new DisplayWords.DefPOS { HasAdjective = true, HasAdverb = true, HasDeterminer = true, HasNoun = true, HasVerb = true },
        };
        Title("DicoTitle", w, "$DicoTitle");
        words.myFilter = DropDown("DicoTheme", w, "$DDTheme", DropDownControlNew.myParam.playTheme, 0.16f, 0.16f, 5);
        // The toggles form two columns at x 0.06 and 0.3, in rows from 0.3 to 0.6. Each receives
        // words, so its clicks also reach OnToggle.
        words.myAdjective = Toggle("TogAdjective", w, "$TogAdj", ToogleControl.myParam.Adjectif, 0.06f, 0.3f, words);
        words.myAdverb = Toggle("TogAdverb", w, "$TogAdv", ToogleControl.myParam.Adverb, 0.06f, 0.4f, words);
        words.myCondition = Toggle("TogConjunction", w, "$TogCon", ToogleControl.myParam.Conjonction, 0.06f, 0.5f, words);
        words.myDeterminer = Toggle("TogDeterminer", w, "$TogDet", ToogleControl.myParam.Determiner, 0.06f, 0.6f, words);
        words.myDeterminerObj = words.myDeterminer.gameObject;
        words.myNoun = Toggle("TogNoun", w, "$TogNoun", ToogleControl.myParam.Noun, 0.3f, 0.3f, words);
        words.myInterjection = Toggle("TogInterjection", w, "$TogOno", ToogleControl.myParam.Interjection, 0.3f, 0.4f, words);
        words.myPreposition = Toggle("TogPreposition", w, "$TogPre", ToogleControl.myParam.Preposition, 0.3f, 0.5f, words);
        words.myVerb = Toggle("TogVerb", w, "$TogVerb", ToogleControl.myParam.Verb, 0.3f, 0.6f, words);
        words.myFrequency = Slider("DicoFrequency", w, "$FreqTitle", Slider100ControlNew.mySliderParam.Frequency, 0.72f, 0.28f, 0.4f, 7);
        // The frequency slider's value text is also stored as the word list's frequency text.
        words.myFrequencyText = words.myFrequency.myRtlTextExt;
        words.myResult = Text("DicoCount", w, "", 0.52f, 0.4f, 0.44f, 0.4f, false, -1, spriteAdjust.imagePos.LeftUp);
        Button("DicoOK", w, "$BtnOK", 0.5f, 0.9f, 0.2f, 0.08f, 2, words.OnOK);
    }

    /// <summary>
    /// mainAdjust gives the window a 0.95 by 0.95 area at margin 0.5, 0.5. The rules text and its
    /// TextSlideControl share the key $RulesText and group 10. The text's minimum font size is 32,
    /// and factorScroll is 0.05.
    /// </summary>
    static void BuildRules(WindowsController wc)
    {
        Transform w = wc.WindowRules.transform;
        var area = wc.WindowRules.AddComponent<mainAdjust>();
        area.myMargin = new Vector2(0.5f, 0.5f);
        area.mySize = new Vector2(0.95f, 0.95f);
        Title("RulesTitle", w, "$RulesTitle");
        rtlTextAdjust text = Text("RulesText", w, "$RulesText", 0.05f, 0.13f, 0.9f, 0.65f, false, 10, spriteAdjust.imagePos.LeftUp);
        text.GetComponent<RTLTextMeshPro3D>().fontSizeMin = 32f;
        var slide = text.gameObject.AddComponent<TextSlideControl>();
        slide.refDico = "$RulesText";
        slide.myText = text;
        slide.myTMP = text.GetComponent<RTLTextMeshPro3D>();
        slide.allGroupSize = 10;
        slide.factorScroll = 0.05f;
        Button("RulesBack", w, "$BtnBack", 0.5f, 0.92f, 0.2f, 0.07f, 2, () => wc.SetWindow(1));
    }

    /// <summary>
    /// Questions sits on a node directly under the canvas, while its parts are built inside the
    /// question window. The giver and the two receiver icons share the row at y 0.22, with the
    /// all-together picture between the receivers. The time slider uses the Linear curve; its bar
    /// holds an inactive QStep template, and QLeds holds an inactive QLed template, both at y 0.62.
    /// </summary>
    static void BuildQuestion(WindowsController wc)
    {
        Transform w = wc.WindowQuestion.transform;
        var q = Node("QuestionsLogic", wc.transform).AddComponent<Questions>();
        wc.myQuestions = q;
        q.theTitleText = Title("QTitle", w, "");
        q.myPlayerTextFrom = Icon("QGiver", w, 0.12f, 0.22f, 0.1f, 0.16f);
        q.myPlayerTextTo1 = Icon("QReceiver1", w, 0.3f, 0.22f, 0.1f, 0.16f);
        q.myPlayerTextTo2 = Icon("QReceiver2", w, 0.42f, 0.22f, 0.1f, 0.16f);
        q.myAllTogether = Mesh("QAllTogether", w, 0.36f, 0.22f, 0.1f, 0.16f, false, true).GetComponent<SpriteRenderer>();

        q.myRulesMesh = Mesh("QRules", w, 0.5f, 0.45f, 0.8f, 0.2f);
        q.myRulesMesh.gameObject.AddComponent<ColorControl>().IsColParagraph = true;
        q.myRules = Text("QRulesText", q.myRulesMesh.transform, "", 0.5f, 0.5f, 0.95f, 0.9f, true);

        q.theSlider = Slider("QTime", w, "", Slider100ControlNew.mySliderParam.TimeLast, 0.5f, 0.62f, 0.8f, 11);
        // IsNoInput also keeps Program.IsClickable from marking this slider's bar.
        q.theSlider.IsNoInput = true;
        q.theSlider.myCurveType = Slider100ControlNew.curveType.Linear;
        q.theSliderbackground = q.theSlider.myBar.GetComponent<SpriteRenderer>();
        q.myStepContainer = q.theSlider.myBar.transform;
        meshAdjustNew step = Mesh("QStep", q.myStepContainer, 0.5f, 0.5f, 0.01f, 2f, true);
        step.gameObject.SetActive(false);
        q.refStep = step.gameObject;

        meshAdjustNew leds = Mesh("QLeds", w, 0.5f, 0.62f, 0.8f, 0.06f);
        var ledControl = leds.gameObject.AddComponent<LedControl>();
        ledControl.LedColor = new[] { Placeholder("LedOff"), Placeholder("LedOn") };
        ledControl.myLedContainer = leds.transform;
        meshAdjustNew led = Mesh("QLed", leds.transform, 0.5f, 0.5f, 0.04f, 0.7f, true, true);
        led.gameObject.SetActive(false);
        ledControl.refLed = led.gameObject;
        ledControl.myText = Text("QLedCount", leds.transform, "", 1.06f, 0.5f, 0.1f, 1f, true);
        leds.myEvent.AddListener(ledControl.OnClickLedPanel);
        q.myLedControl = ledControl;

        q.myWordItem = Mesh("QWord", w, 0.5f, 0.45f, 0.6f, 0.15f).gameObject;
        q.myWordItem.AddComponent<ColorControl>().IsColParagraph = true;
        q.myWordText = Text("QWordText", q.myWordItem.transform, "", 0.5f, 0.45f, 0.9f, 0.7f, true);
        q.myWordNumber = Text("QWordNumber", q.myWordItem.transform, "", 0.97f, 0.1f, 0.2f, 0.25f, true, -1, spriteAdjust.imagePos.RightUp);
        var display = q.myWordText.gameObject.AddComponent<WordTextDisplayControl>();
        display.theRTL = q.myWordText.GetComponent<RTLTextMeshPro3D>();
        display.theRTLAdjust = q.myWordText;
        q.myWordTextDisplayControl = display;

        meshAdjustNew together = Mesh("QTogether", w, 0.5f, 0.62f, 0.5f, 0.3f);
        q.mySimultaneous = together.gameObject;
        q.myPlayerIcon = new PlayerIconController[5];
        for (int i = 0; i < 5; i++)
        {
            // The index is copied for the same reason as the photo thumbnails; all five guesser
            // icons are placed at 0.5, 0.5 of QTogether.
            int guesser = i;
            q.myPlayerIcon[i] = Icon("QGuesser" + (i + 1), together.transform, 0.5f, 0.5f, 0.3f, 0.4f, true);
            q.myPlayerIcon[i].myObject.myEvent.AddListener(() => q.OnButtonOk(guesser));
        }
        // OK and Pass pass -1, where a guesser icon passes its own index.
        q.myButtonOK = Button("QOK", w, "$BtnOK", 0.25f, 0.88f, 0.2f, 0.08f, 2, () => q.OnButtonOk(-1));
        q.myButtonPass = Button("QPass", w, "$BtnPass", 0.5f, 0.88f, 0.2f, 0.08f, 2, () => q.OnButtonNOk(-1));
        // GetComponentInChildren returns the label's rtlTextAdjust, since the button root carries
        // a meshAdjustNew but no rtlTextAdjust.
        q.myStartOrCancel = Button("QStart", w, "$SoftStart", 0.75f, 0.88f, 0.2f, 0.08f, 2, q.OnStart).GetComponentInChildren<rtlTextAdjust>();
        q.mySpeak = Node("QSpeech", w).AddComponent<SpeechController>();
    }

    /// <summary>
    /// Needs wc.myQuestions from BuildQuestion. The podium template holds a points text and three
    /// icons, PodiumPlayerA to PodiumPlayerC ('A' plus 0 to 2). It is filled first and deactivated
    /// afterwards, so Program's walk leaves it out while score.refPodium keeps it.
    /// </summary>
    static void BuildScore(WindowsController wc)
    {
        Transform w = wc.WindowScore.transform;
        var score = wc.WindowScore.AddComponent<Score>();
        wc.myScore = score;
        score.myQuestion = wc.myQuestions;
        score.theTitleText = Title("ScoreTitle", w, "");
        score.myLastEquipe = Text("ScoreTeam", w, "", 0.5f, 0.14f, 0.8f, 0.06f);
        score.myLastResult = Text("ScoreResult", w, "", 0.05f, 0.2f, 0.55f, 0.26f, false, -1, spriteAdjust.imagePos.LeftUp);
        score.myTotalPoints = Text("ScorePoints", w, "", 0.62f, 0.2f, 0.35f, 0.26f, false, -1, spriteAdjust.imagePos.LeftUp);
        score.theFinalResult = Text("ScoreFinal", w, "", 0.5f, 0.5f, 0.6f, 0.06f);
        meshAdjustNew podiums = Mesh("ScorePodiums", w, 0.45f, 0.73f, 0.6f, 0.3f);
        score.podiumContainer = podiums.transform;
        meshAdjustNew podium = Mesh("Podium", podiums.transform, 0.5f, 0.5f, 0.3f, 0.6f, true);
        podium.gameObject.AddComponent<ColorControl>().IsColPodium = true;
        Text("PodiumPoints", podium.transform, "", 0.5f, 0.6f, 0.8f, 0.3f, true);
        for (int i = 0; i < 3; i++) Icon("PodiumPlayer" + (char)('A' + i), podium.transform, 0.5f, 0f, 0.3f, 0.3f, true);
        podium.gameObject.SetActive(false);
        score.refPodium = podium.gameObject;
        Button("ScoreOK", w, "$BtnOK", 0.87f, 0.9f, 0.15f, 0.07f, 2, score.OnOK);
    }

    /// <summary>
    /// Everything here hangs under the inactive Extras root and mixes the scene's adjust components
    /// with Unity UI components.
    /// </summary>
    static void BuildExtras(WindowsController wc, GameObject extras)
    {
        Transform w = extras.transform;
        Title("ExtrasTitle", w, "$ExtrasTitle");
        rtlTextAdjust timed = Text("ExtrasTimed", w, "$TimedSaved", 0.5f, 0.13f, 0.5f, 0.05f);
        timed.IsTimeOut = true;

        Node("ExtrasCylinder", w).AddComponent<CylinderController>();

        meshAdjustNew swatch = Mesh("ExtrasSwatch", w, 0.12f, 0.25f, 0.08f, 0.1f, false, true);
        foreach (bool isRandom in new[] { true, false })
        {
            // The colour buttons get no action when created because their RandomColorProcess is
            // added afterwards. Both write to the same swatch renderer, one with IsRandom set and
            // the other with IsList.
            meshAdjustNew button = Button(isRandom ? "ExtrasRandomColour" : "ExtrasListColour", w, "$BtnColor", 0.12f, isRandom ? 0.38f : 0.48f, 0.18f, 0.07f, 2);
            var process = button.gameObject.AddComponent<RandomColorProcess>();
            process.IsRandom = isRandom;
            process.IsList = !isRandom;
            process.mySprite = swatch.GetComponent<SpriteRenderer>();
            button.myEvent.AddListener(process.ChangeColor);
        }

        GameObject pages = Node("ExtrasPages", w);
        var pager = pages.AddComponent<SliderController>();
        // The three page texts share one position, and the pages node is their Tab.
        pager.Slider1 = Text("ExtrasPage1", pages.transform, "$BtnRules", 0.35f, 0.25f, 0.15f, 0.05f).gameObject;
        pager.Slider2 = Text("ExtrasPage2", pages.transform, "$BtnWords", 0.35f, 0.25f, 0.15f, 0.05f).gameObject;
        pager.Slider3 = Text("ExtrasPage3", pages.transform, "$BtnPlayers", 0.35f, 0.25f, 0.15f, 0.05f).gameObject;
        pager.Tab = pages;

        GameObject translated = Node("ExtrasTranslated", w, true);
        translated.AddComponent<TranslatorController>().TMP = "$MainTitle";
        UiText("ExtrasTranslatedText", translated.transform, "");
        TextMeshProUGUI uiLabel = UiText("ExtrasUiLabel", w, "");
        var uiAdjust = uiLabel.gameObject.AddComponent<textAdjustUI>();
        uiAdjust.TextDico = "$BtnWords";
        uiAdjust.myMargin = new Vector2(0.35f, 0.35f);
        uiAdjust.mySize = new Vector2(0.2f, 0.05f);
        uiAdjust.GroupSize = 12;

        var note = Ui<TMP_InputField>("ExtrasNote", w);
        GameObject noteLabel = Node("ExtrasNoteLabel", w, true);
        noteLabel.AddComponent<TextMeshPro>().color = Color.black;
        var noteAdjust = noteLabel.AddComponent<textAdjust>();
        noteAdjust.myMargin = new Vector2(0.35f, 0.45f);
        noteAdjust.mySize = new Vector2(0.2f, 0.05f);
        noteAdjust.GroupSize = 12;
        var noteInput = note.gameObject.AddComponent<TMPUIInputController>();
        noteInput.refDico = "$PlayersTitle";
        noteInput.myText = noteAdjust;
        noteInput.myTMPInput = note;

        var ledsUi = Ui<LedControlUI>("ExtrasLedsUI", w);
        ((RectTransform)ledsUi.transform).sizeDelta = new Vector2(300, 40);
        ledsUi.LedColor = new[] { Placeholder("LedOff"), Placeholder("LedOn") };
        ledsUi.myLedContainer = ledsUi.transform;
        var ledUi = Ui<Image>("ExtrasLedUI", ledsUi.transform);
        ledUi.gameObject.SetActive(false);
        ledsUi.refLed = ledUi.gameObject;
        ledsUi.myText = UiText("ExtrasLedsUICount", w, "");
        Ui<UnityEngine.UI.Button>("ExtrasLedsUIInit", w).onClick.AddListener(() => ledsUi.InitLeds(5));
        Ui<UnityEngine.UI.Button>("ExtrasLedsUIPanel", w).onClick.AddListener(ledsUi.OnClickLedPanel);

        var sample = Node("ExtrasSample", w).AddComponent<DropdownSample>();
        // These DropdownSample fields are filled by name through SetField. The second drop-down
        // starts with value -1.
        SetField(sample, "text", UiText("ExtrasSampleText", sample.transform, ""));
        SetField(sample, "dropdownWithoutPlaceholder", UiDropDown("ExtrasSampleA", sample.transform, "A", "B", "C"));
        TMP_Dropdown withPlaceholder = UiDropDown("ExtrasSampleB", sample.transform, "1", "2", "3");
        withPlaceholder.value = -1;
        SetField(sample, "dropdownWithPlaceholder", withPlaceholder);
        Ui<UnityEngine.UI.Button>("ExtrasSampleButton", sample.transform).onClick.AddListener(sample.OnButtonClick);

        // The English panel starts inactive; its button activates the panel first, so it is active
        // when StartIt runs.
        GameObject enPanel = Node("English", w, true);
        enPanel.SetActive(false);
        var en = enPanel.AddComponent<DisplayWordsEn>();
        Ui<UnityEngine.UI.Button>("ExtrasEnglish", w).onClick.AddListener(() => { enPanel.SetActive(true); en.StartIt(); });
        string[] kinds = { "Adjective", "Adverb", "Conjunction", "Determiner", "Interjection", "Noun", "Preposition", "Verb" };
        var toggles = new UnityEngine.UI.Toggle[kinds.Length];
        // The toggle array follows kinds, and the field assignments below depend on that order:
        // index 2 is Conjunction and 5 is Noun. Every toggle starts on.
        for (int i = 0; i < kinds.Length; i++)
        {
            toggles[i] = Ui<UnityEngine.UI.Toggle>("En" + kinds[i], enPanel.transform);
            toggles[i].isOn = true;
            toggles[i].onValueChanged.AddListener(_ => en.OnToggle());
        }
        en.myAdjective = toggles[0]; en.myAdverb = toggles[1]; en.myConjonction = toggles[2]; en.myDeterminer = toggles[3];
        en.myInterjection = toggles[4]; en.myNoun = toggles[5]; en.myPreposition = toggles[6]; en.myVerb = toggles[7];
        en.myFrequency = Ui<UnityEngine.UI.Slider>("EnFrequency", enPanel.transform);
        // minValue stays at 0 with maxValue 2, so a Program click at FX 0.5 sets the frequency to
        // 1.
        en.myFrequency.maxValue = 2f;
        en.myFrequency.onValueChanged.AddListener(_ => en.OnChangeFrequency());
        en.myFrequencyText = UiText("EnFrequencyText", enPanel.transform, "");
        en.myResult = UiText("EnResult", enPanel.transform, "");
        en.myFilter = UiDropDown("EnFilter", enPanel.transform, "Easy", "Normal", "Difficult", "Animals");
        en.myFilter.onValueChanged.AddListener(_ => en.OnFilterDico());
        // EnOK hides Extras before calling OnOK, just as ExtrasBack hides it before returning to
        // window 1.
        Ui<UnityEngine.UI.Button>("EnOK", enPanel.transform).onClick.AddListener(() => { extras.SetActive(false); en.OnOK(); });

        Button("ExtrasBack", w, "$BtnBack", 0.5f, 0.9f, 0.2f, 0.07f, 2, () => extras.SetActive(false), () => wc.SetWindow(1));
    }
}
