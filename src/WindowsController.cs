/*
 * Central controller for the game's screens and settings. Start builds the fixed option tables and
 * six player slots and shows the first window. It then loads the settings file, or fills defaults,
 * writes it straight back, and sets up the word list, player sprites and colour themes. Settings
 * are stored one value per line in a text file under Application.persistentDataPath, so LoadConf
 * must read fields in exactly the order SaveConf writes them. SetWindow shows one panel at a time,
 * SetNewColor cycles the themes that LoadColors reads from a resource text asset, and the
 * Play*Sound methods share one AudioSource.
 */
using System.IO;
using UnityEngine;
using UnityEngine.SceneManagement;
using RTLTMPro;

public class WindowsController : MonoBehaviour
{
    public enum TypeWindows
    {
        None,
        Main,
        Options,
        MotPasse,
        Players,
        Dico,
        Rules,
        Question,
        Score,
    };
    /// <summary>
    /// Currently shown panel; SetWindow keeps it in step with which window GameObject is active.
    /// </summary>
    public TypeWindows window = TypeWindows.Main;

    public int numberPlayers = 2;      // number of Players
    public float dicoFrequency = 60f;   // Frequency of word dico

    /// <summary>
    /// iTPR, iNPR and iWPR are indices into nTPR, nPPR and nWPR; timePerRound,
    /// numberProposalPerRound and numberWordPerRound are taken from those tables when settings are
    /// loaded, e.g. iTPR 1 gives 50 seconds.
    /// </summary>
    public int iTPR = 1;
    public float timePerRound = 50f;    // Time Per Round in seconds
    public int iNPR = 2;
    public int numberProposalPerRound = 10; // Proposal per round
    public int numberWordPerRound = 3;      // Word per Round
    public enum allModes
    {
        TimeLimit,      // Limit game with TimePerRound (needed paramater:TimePerRround)
        TotalProposal,  // Number of Proposal Fixed (needed paramater: numberProposalPerRound)
        Simultaneously, // Fixed Proposal number and Simulatenously
    };

    /// <summary>
    /// One colour theme: a name plus twelve colours, filled by LoadColors from a block of thirteen
    /// resource lines.
    /// </summary>
    public class ColorList
    {
        public string confName;

        public Color ColBackGround;
        public Color ColTitleText;
        public Color ColDropDown;
        public Color ColButton;
        public Color ColButtonText;
        public Color ColSlider;
        public Color ColParchemin;
        public Color ColTimer;
        public Color ColPodium;
        public Color ColParagraph;
        public Color ColCameraWheel;
        public Color ColRule;
    }
    /// <summary>
    /// Settings for one of the six player slots; mode chooses what GetTheSprite returns: 0 the
    /// empty sprite, 1 the camera picture, anything else avatar number nAvatar.
    /// </summary>
    public class PlayerDef
    {
        public int player;
        public string name;
        public int nAvatar;
        public int mode;
        public Sprite playersSprite;
    }
    /// <summary>
    /// Index of the active theme in myColorList; it is saved in the settings file and advanced by
    /// SetNewColor.
    /// </summary>
    public int colVersion;
    /// <summary>
    /// Colours per theme; each theme takes diffCols + 1 lines in the colour asset, the extra one
    /// being its name line.
    /// </summary>
    int diffCols = 12;
    public ColorList[] myColorList;
    public GameObject WindowMain;
    public GameObject WindowOptions;
    public GameObject WindowMotPasse;
    public GameObject WindowPlayers;
    public GameObject WindowDico;
    public GameObject WindowRules;
    public GameObject WindowQuestion;
    public GameObject WindowScore;

    public MotDePasse myMotDePasse;
    public DisplayWords myDico;
    public DisplayWords myDisplayWords;
    public Questions myQuestions;
    public Score myScore;
    public SnapShotController mySnapShotController;
    public OptionController myOptionController;
    public SpriteRenderer myBackground;

    /// <summary>
    /// Slot order, starting as 0..5 and saved and loaded with the settings.
    /// </summary>
    public int[] PlayerMix;
    public float[] nTPR;
    public int[] nPPR;
    public int[] nWPR;
    public int iWPR = 0;

    public allModes playMode;
    public int playTheme;
    public bool PrefMusStop = false;
    public float PrefMusVol1;
    public float PrefMusVol2;
    public bool Teamlast = false;
    public int theLang;

    /* sounds */
    public AudioClip clipStart;
    public AudioClip clipOK;
    public AudioClip clipNOK;
    public AudioClip clipEnd;
    public AudioClip clipVictory;
    public AudioClip clipProposal;
    public AudioClip clipClick;
    public AudioSource mySource;

    /// <summary>
    /// Guards Start so the setup runs once even if Start is also called directly.
    /// </summary>
    public bool IsStarted = false;
    public rtlTextAdjust myColorNumber;
    public PlayerDef[] myPlayersDef;
    /// <summary>
    /// The option tables and player arrays must exist before LoadConf, which indexes nTPR, nPPR,
    /// nWPR, myPlayersDef and PlayerMix. SaveConf right after LoadConf writes the file, so a first
    /// launch keeps its defaults and later launches take the file path.
    /// </summary>
    public void Start()
    {
        if (!IsStarted)
        {
            IsStarted = true;

            nTPR = new float[] { 30f, 50f, 60f, 90f, 120f, 180f };
            nPPR = new int[] { 6, 8, 10, 12, 15, 20 };
            nWPR = new int[] { 3, 4, 5, 6, 8, 20 };
            myPlayersDef = new PlayerDef[6];
            for (int i = 0; i < 6; i++) { myPlayersDef[i] = new PlayerDef(); }
            // Players
            PlayerMix = new int[6];
            for (int i = 0; i < 6; i++) {PlayerMix[i] = i;}

            SetWindow(window);
            LoadConf();
            SaveConf();
            myDisplayWords.StartIt();
            myMotDePasse.StartIt();
            myScore.Start();
            InitCamSprites();
            LoadColors();
        }
    }

	public void SetNewColor()
	{
		// Wraps to the first theme, e.g. with three themes index 2 advances to 3 and becomes 0;
		// the new index is then shown, saved and an update requested.
		colVersion++;
        if (colVersion >= myColorList.Length) {colVersion = 0;}
        myColorNumber.TextDico = colVersion.ToString();
        SaveConf();
		CS1.myLD.StartUpdate(true);
	}

    /// <summary>
    /// Turns on only the panel matching win and turns off all others, so None hides every panel.
    /// Entering MotPasse also calls OnSetTimeProposal, and every switch resets the text group sizes
    /// and requests an update.
    /// </summary>
    public void SetWindow(TypeWindows win = TypeWindows.Main)
    {
        window = win;
        WindowMain.SetActive(window == TypeWindows.Main);
        WindowOptions.SetActive(window == TypeWindows.Options);
        WindowMotPasse.SetActive(window == TypeWindows.MotPasse); if (window == TypeWindows.MotPasse) { myMotDePasse.OnSetTimeProposal(); }
        WindowPlayers.SetActive(window == TypeWindows.Players);
        WindowDico.SetActive(window == TypeWindows.Dico);
        WindowRules.SetActive(window == TypeWindows.Rules);
        WindowQuestion.SetActive(window == TypeWindows.Question);
        WindowScore.SetActive(window == TypeWindows.Score);
        CS1.myLD.InitTextGroupSize();
		CS1.myLD.StartUpdate(true);
	}
    /// <summary>
    /// The number is cast to the enum by declaration order, e.g. 3 gives MotPasse; a value matching
    /// no member hides every panel.
    /// </summary>
    public void SetWindow(int win)
    {
        SetWindow((TypeWindows)win);
    }

    public string GetDicoWord(int i)
    {
        // i indexes the filtered list, whose entries are positions in myWords.
        int j = myDisplayWords.myFilteredWords[i];
        return myDisplayWords.myWords[j].Name;
    }
    // quit button ------------------------
    public void Quit()
    {
        Application.Quit();

    }

    // Options -> home button -------------
    public void PlayerUpdate()
    {
        myOptionController.ResetDisplay();
    }

	// Avatars -------------------------------------------------------------------
    public Sprite GetTheSprite(int player)
    {
        // Example: a slot with mode 2 and nAvatar 4 gets spriteAvatars[4]; mode 0 ignores any
        // camera picture.
        if (CS1.myWC.myPlayersDef[player].mode == 0) {return (CS1.myWC.mySnapShotController.noneSprite);}
        if (CS1.myWC.myPlayersDef[player].mode == 1) {return (CS1.myWC.myPlayersDef[player].playersSprite);}
        return (CS1.myWC.mySnapShotController.spriteAvatars[CS1.myWC.myPlayersDef[player].nAvatar]);
    }
	/// <summary>
	/// Builds a sprite for each of the six slots from its saved picture, with a centred pivot and
	/// 100 pixels per unit. A slot with no picture gets noneSprite, so playersSprite is never left
	/// unset.
	/// </summary>
	public void InitCamSprites()
    {
        Texture2D loadTexture;
        Sprite newSprite;
        for (int i=0;i<6;i++) {
			loadTexture = CS1.myWC.mySnapShotController.LoadPicture(i);
			if (loadTexture != null) {
				newSprite = Sprite.Create(loadTexture, new Rect(0.0f, 0.0f, loadTexture.width, loadTexture.height), Vector2.one * 0.5f, 100.0f);
                CS1.myWC.myPlayersDef[i].playersSprite = newSprite;
            }
            else {
                CS1.myWC.myPlayersDef[i].playersSprite = CS1.myWC.mySnapShotController.noneSprite;
            }
        }   
    }
	//---------------- config file --------
    public bool LoadConf()
    {
        // Returns true whenever the settings file exists, even if reading it fails, and false
        // after filling defaults. Values are read through readerD one line each, in the order
        // SaveConf writes them.
        int versionFile=1;
		string conffilename = Application.persistentDataPath + "/MotDePassePELSATO.txt";
        if (System.IO.File.Exists(conffilename))
        {
            // Any read or parse error, including running past the last line, jumps to the catch.
            // Values read before the error keep their new values, the rest keep what they held,
            // and the word-list steps may not run.
            try
            {
                readerD = new StreamReader(conffilename, new System.Text.UTF8Encoding(true));
                intReadD(ref versionFile);
                intReadD(ref theLang);
                // PrefMusStop is true whenever the saved volume is above zero; both volume fields
                // start equal.
                floatReadD(ref PrefMusVol1); PrefMusStop = (PrefMusVol1 > 0f);
                PrefMusVol2 = PrefMusVol1;
                intReadD(ref colVersion);
                intReadD(ref iTPR);
                // An index at or past a table's end leaves the derived value unchanged.
                if (iTPR < CS1.myWC.nTPR.Length) { CS1.myWC.timePerRound = CS1.myWC.nTPR[iTPR]; }
                intReadD(ref iNPR);
                if (iNPR < CS1.myWC.nPPR.Length) { CS1.myWC.numberProposalPerRound = CS1.myWC.nPPR[iNPR]; }
                intReadD(ref iWPR);
                if (iWPR < CS1.myWC.nWPR.Length) { CS1.myWC.numberWordPerRound = CS1.myWC.nWPR[iWPR]; }
                intReadD(ref playTheme);
                int myval = 0; intReadD(ref myval); playMode = (allModes)myval;
                // A language count that differs from the current one is only logged; loading
                // continues.
                int savedNumberLangs = 0; intReadD(ref savedNumberLangs); if (savedNumberLangs != CS1.myLD.numberLangs) { Debug.Log("number of Languages not coherent"); }
                boolReadD(ref myDisplayWords.HasAdjective); boolReadD(ref myDisplayWords.HasAdverb); boolReadD(ref myDisplayWords.HasCondition); boolReadD(ref myDisplayWords.HasDeterminer); boolReadD(ref myDisplayWords.HasNoun);
                boolReadD(ref myDisplayWords.HasInterjection); boolReadD(ref myDisplayWords.HasPreposition); boolReadD(ref myDisplayWords.HasVerb);
                boolReadD(ref myDisplayWords.IsKid); boolReadD(ref myDisplayWords.IsAnimal); boolReadD(ref myDisplayWords.IsBody); boolReadD(ref myDisplayWords.IsCooking); boolReadD(ref myDisplayWords.IsScience); boolReadD(ref myDisplayWords.IsSport); boolReadD(ref myDisplayWords.IsHarry);
                floatReadD(ref dicoFrequency);
                // The word list is rebuilt from the flags and frequency just read, before the
                // player data, so it reflects the saved filters.
                myDisplayWords.LoadDico();
                myDisplayWords.DoDisplay();
                myDisplayWords.myFrequency.OnInitButton();
                myDisplayWords.InitWords();
                intReadD(ref numberPlayers);
                // All six slots are stored regardless of numberPlayers, four lines each: number,
                // name, avatar index, mode.
                for (int i = 0;i<6;i++) {
                    intReadD(ref myPlayersDef[i].player);
                    stringReadD(ref myPlayersDef[i].name);
                    intReadD(ref myPlayersDef[i].nAvatar);
                    intReadD(ref myPlayersDef[i].mode);
                }
                for (int i = 0; i < 6; i++)
                {
                    intReadD(ref PlayerMix[i]);
                }
		        floatReadD(ref mySnapShotController.buttonPos);
		        floatReadD(ref mySnapShotController.cameraRotation);
                boolReadD(ref mySnapShotController.cameraFlipY);
                intReadD(ref mySnapShotController.cameraMode);
                floatReadD(ref mySnapShotController.brightnessFactor);
                intReadD(ref mySnapShotController.curAvatar); 
                readerD.Close();
            }
            catch (System.Exception)
            {
                if (readerD != null) readerD.Close();
            }
            return (true);
        }

        // default config
        SystemLanguage mySLang = Application.systemLanguage;
        switch (mySLang)
        {
            case (SystemLanguage.English):
                theLang = 0;
                break;
            case (SystemLanguage.French):
                theLang = 1;
                break;
            case (SystemLanguage.Spanish):
                theLang = 2;
                break;
            case (SystemLanguage.Italian):
                theLang = 3;
                break;
            case (SystemLanguage.German):
                theLang = 4;
                break;
            case (SystemLanguage.Portuguese):
                theLang = 5;
                break;
            case (SystemLanguage.Dutch):
                theLang = 6;
                break;
            case (SystemLanguage.Polish):
                theLang = 7;
                break;
            case (SystemLanguage.Russian):
                theLang = 8;
                break;
            case (SystemLanguage.Ukrainian):
            case (SystemLanguage.Belarusian):
            case (SystemLanguage.Moldavian):
                theLang = 9;
                break;
            default:
                theLang = 1;
                break;
        }
        PrefMusVol1 = 1;
        PrefMusStop = (PrefMusVol1 > 0f);
        PrefMusVol2 = PrefMusVol1;
        colVersion = 0;
        // Default table picks: nTPR[1] = 50 seconds, nPPR[2] = 10 proposals, nWPR[0] = 3 words.
        iTPR = 1; timePerRound = nTPR[iTPR];
        iNPR = 2; numberProposalPerRound = nPPR[iNPR];
        iWPR = 0; numberWordPerRound = nWPR[iWPR];
        playTheme = 0;
        playMode = allModes.TimeLimit;
        // By default only nouns are enabled and no theme flag is set.
        myDisplayWords.HasAdjective = false; myDisplayWords.HasAdverb = false; myDisplayWords.HasCondition = false; myDisplayWords.HasDeterminer = false; myDisplayWords.HasInterjection = false; myDisplayWords.HasNoun = true; myDisplayWords.HasPreposition = false; myDisplayWords.HasVerb = false;
        myDisplayWords.IsKid = false; myDisplayWords.IsAnimal = false; myDisplayWords.IsBody = false; myDisplayWords.IsCooking = false; myDisplayWords.IsScience = false; myDisplayWords.IsSport = false; myDisplayWords.IsHarry = false;
        dicoFrequency = 800f;
        myDisplayWords.LoadDico();
        CS1.myWC.myDisplayWords.OnFilterDico();
        myDisplayWords.DoDisplay();
        myDisplayWords.myFrequency.OnInitButton();
        myDisplayWords.InitWords();
        numberPlayers = 2;
        for (int i = 0; i < 6; i++)
        {
            myPlayersDef[i].player = i;
            // Default names are the localised player label plus the slot number, e.g. slot index 1
            // gets the suffix 2.
            myPlayersDef[i].name = CS1.myLD.GetLangDico("$SoftPlayer") + (i + 1).ToString();
            myPlayersDef[i].nAvatar = 0;
            myPlayersDef[i].mode = 0;
        }

        for (int i = 0; i < 6; i++) { PlayerMix[i] = i; }

        mySnapShotController.buttonPos = 0f;
        mySnapShotController.cameraRotation = 0f;
        mySnapShotController.cameraFlipY = false;
        mySnapShotController.cameraMode = 0;
        mySnapShotController.brightnessFactor = 0f;
        mySnapShotController.curAvatar = 0;
        return (false);
    }
    public void SaveConf()
    {

        // Overwrites the file each time (append is false), using UTF-8 with a byte-order mark.
        // Every value takes one line, and bools are written as True or False, which bool.Parse
        // reads back.
        StreamWriter sr = new StreamWriter(Application.persistentDataPath + "/MotDePassePELSATO.txt", false, new System.Text.UTF8Encoding(true));
        if (sr != null)
        {
            int fileVersion = 1;
            sr.WriteLine(fileVersion);
            sr.WriteLine(theLang);
            sr.WriteLine(PrefMusVol1);
            sr.WriteLine(colVersion);
            sr.WriteLine(iTPR);
            sr.WriteLine(iNPR);
            sr.WriteLine(iWPR);
            sr.WriteLine(playTheme);
            sr.WriteLine((int)playMode);
            // The language count is stored only so LoadConf can compare it with the current one.
            sr.WriteLine(CS1.myLD.numberLangs);
            sr.WriteLine(myDisplayWords.HasAdjective);
            sr.WriteLine(myDisplayWords.HasAdverb);
            sr.WriteLine(myDisplayWords.HasCondition);
            sr.WriteLine(myDisplayWords.HasDeterminer);
            sr.WriteLine(myDisplayWords.HasNoun);
            sr.WriteLine(myDisplayWords.HasInterjection);
            sr.WriteLine(myDisplayWords.HasPreposition);
            sr.WriteLine(myDisplayWords.HasVerb);
            sr.WriteLine(myDisplayWords.IsKid);
            sr.WriteLine(myDisplayWords.IsAnimal);
            sr.WriteLine(myDisplayWords.IsBody);
            sr.WriteLine(myDisplayWords.IsCooking);
            sr.WriteLine(myDisplayWords.IsScience);
            sr.WriteLine(myDisplayWords.IsSport);
            sr.WriteLine(myDisplayWords.IsHarry);
            sr.WriteLine(dicoFrequency);
            sr.WriteLine(numberPlayers);
            for (int i = 0; i < 6; i++)
            {
                sr.WriteLine(myPlayersDef[i].player);
                sr.WriteLine(myPlayersDef[i].name);
                sr.WriteLine(myPlayersDef[i].nAvatar);
                sr.WriteLine(myPlayersDef[i].mode);
            }
            for (int i = 0; i < 6; i++)
            {
                sr.WriteLine(PlayerMix[i]);
            }
            sr.WriteLine(mySnapShotController.buttonPos);
            sr.WriteLine(mySnapShotController.cameraRotation); 
            sr.WriteLine(mySnapShotController.cameraFlipY); sr.WriteLine(mySnapShotController.cameraMode);
            sr.WriteLine(mySnapShotController.brightnessFactor);
            sr.WriteLine(mySnapShotController.curAvatar);
            sr.Close();
        }
    }
    StreamReader readerD;
    StreamWriter writer;
    bool isFileExist;
    /// <summary>
    /// Each helper consumes exactly one line from readerD. At end of file ReadLine returns null and
    /// the parse throws, which LoadConf's catch handles.
    /// </summary>
    void intReadD(ref int myVar)
    {
        myVar = int.Parse(readerD.ReadLine());
    } void stringReadD(ref string mySTR)
    {
        mySTR = readerD.ReadLine();
    } void boolReadD(ref bool myBool)
    {
        myBool = bool.Parse(readerD.ReadLine());
    } void floatReadD(ref float myFloat)
    {
        myFloat = float.Parse(readerD.ReadLine());
    }

    /// <summary>
    /// Each sound method swaps the clip on the one shared AudioSource and restarts it, so a new
    /// sound cuts off any sound already playing.
    /// </summary>
    public void PlayStartSound()
    {
        mySource.clip = clipStart; mySource.Play();
    }
    public void PlayEndSound()
    {
        mySource.clip = clipEnd; mySource.Play();
    }
    public void PlayOKSound()
    {
        mySource.clip = clipOK; mySource.Play();
    }
    public void PlayNOKSound()
    {
        mySource.clip = clipNOK; mySource.Play();
    }
    public void PlayVictorySound()
    {
        mySource.clip = clipVictory; mySource.Play();
    }
    public void PlayProposalSound()
    {
        mySource.clip = clipProposal; mySource.Play();
    }
    public void PlayClickSound()
    {
        mySource.clip = clipClick; mySource.Play();
    }

    private string[] alllines;
    /// <summary>
    /// Themes are blocks of 13 lines: a name line (its first tab field), then 12 colour lines in
    /// the fixed order below, which differs from the ColorList declaration order. Integer division
    /// drops an incomplete trailing block, e.g. 40 lines give 3 themes. If the asset is missing,
    /// myColorList is left as it was.
    /// </summary>
    public bool LoadColors()
    {
        TextAsset dataAsset;
        string[] linedataS;

        // Unity's bool conversion on the loaded object makes this true only when the resource was
        // found.
        if ((dataAsset = Resources.Load<TextAsset>("ColorsMotPasse")) == true)
        {
            int p;
            alllines = dataAsset.text.Split('\n');
            int numberOfThemes = alllines.Length / (diffCols + 1);
            myColorList = new ColorList[numberOfThemes];
            for (int i = 0; i < numberOfThemes; i++)
            {
                myColorList[i] = new ColorList();
                p = i * (diffCols + 1);
                linedataS = alllines[p].Split('\t');
                myColorList[i].confName = linedataS[0];
                myColorList[i].ColBackGround = ColReadD(p + 1);
                myColorList[i].ColButton = ColReadD(p + 2);
                myColorList[i].ColRule = ColReadD(p + 3);
                myColorList[i].ColTitleText = ColReadD(p + 4);
                myColorList[i].ColButtonText = ColReadD(p + 5);
                myColorList[i].ColDropDown = ColReadD(p + 6);
                myColorList[i].ColSlider = ColReadD(p + 7);
                myColorList[i].ColParchemin = ColReadD(p + 8);
                myColorList[i].ColTimer = ColReadD(p + 9);
                myColorList[i].ColPodium = ColReadD(p + 10);
                myColorList[i].ColParagraph = ColReadD(p + 11);
                myColorList[i].ColCameraWheel = ColReadD(p + 12);
            }
        }
        return (false);
    }
    /// <summary>
    /// Uses the first tab-separated field of line n. It is parsed as an HTML colour only when it
    /// starts with '#'; otherwise the colour stays white.
    /// </summary>
    Color ColReadD(int n)
    {
        string[] linedataS = alllines[n].Split('\t');
        string line = linedataS[0];
        Color rC = Color.white;
        if (line[0] == '#')
        {
            ColorUtility.TryParseHtmlString(line, out rC);
        }
        return (rC);
    }
}
