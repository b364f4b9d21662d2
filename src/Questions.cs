/*
 * Runs the word-guessing round screen and its round schedule. LoadRoundTable reads a tab-separated
 * table, and InitRound picks the block of rows for a player count and mode. NextRound moves to the
 * next row and decides which marker letter proposes. GetLineRound turns a row into text and
 * records playerFrom, playerTo1 and playerTo2, which the layout and scoring methods read. OnStart
 * starts or cancels a question, the OK and pass buttons mark words in mySuccess, and Update runs
 * the countdown and switches to the score window.
 */
using UnityEngine;
using System.Collections.Generic;

public class Questions : MonoBehaviour {
    public int iword;
    public int wordsFound;
    public int wordsClickDone;
    public int[] myWords;
    /// <summary>
    /// Per-word state: 0 not yet shown, 1 found, 2 passed, 3 on screen. Only 1 counts as done.
    /// </summary>
    public int[] mySuccess;
    /// <summary>
    /// Points per seat, or per team index (team number minus one); InitRound zeroes them.
    /// </summary>
    public int[] TeamPoints = new int[6];
    public GameObject refStep;
    public GameObject refPlayer;
    public GameObject myWordContainer;
    public float factorY = 1f;
    public float curTime;
    /// <summary>
    /// Time left at which the next word-step boundary falls; it drops by one step each time curTime
    /// passes it.
    /// </summary>
    public float curClick;
    public float curClickSeconds;
    public float b = -300f;
    public float a = -150f;
    public List<GameObject> myObjs;
    public List<GameObject> myPlayers;
    public List<SpriteRenderer> mySprites;
    public bool IsTimeRunning;
    public bool IsProposalRunning;
    public string theLastTeam;
    public SpeechController mySpeak;
    public bool IsTest; 
    private bool IsDone;
    private float TimerNoButtonOK;
    private float TimerNoButtonNOK;
    public rtlTextAdjust theTitleText;
    public meshAdjustNew myRulesMesh;
    public PlayerIconController[] myPlayerIcon;
    public PlayerIconController myPlayerTextFrom;
    public PlayerIconController myPlayerTextTo1;
    public PlayerIconController myPlayerTextTo2;
    public SpriteRenderer myAllTogether;
    public rtlTextAdjust myRules;
    public rtlTextAdjust myProposalTeam;
    public Slider100ControlNew theSlider;
    public SpriteRenderer theSliderbackground;
    public Transform myStepContainer;
    public GameObject myWordItem;
    public rtlTextAdjust myWordText;
    public rtlTextAdjust myWordNumber;
    public GameObject refWord;
    public LedControl myLedControl;
    public meshAdjustNew myButtonOK;
    public meshAdjustNew myButtonPass;
    public rtlTextAdjust myStartOrCancel;
    public GameObject mySimultaneous;
    public WordTextDisplayControl myWordTextDisplayControl;

    private int playerFrom = -1;
    private int playerTo1 = -1;
    private int playerTo2 = -1;
    /// <summary>
    /// Marker letter of the receivers ('B') and of the proposer ('A'); NextRound swaps them for
    /// reversed rows while IsRotate is set.
    /// </summary>
    private char theTestChar1 = 'B';
    private char theTestChar2 = 'A';
    /// <summary>
    /// startRound is the first row of the chosen block, curRound the current row and numberRound
    /// the block's length.
    /// </summary>
    public int startRound;
    public int curRound;
    public int numberRound;
    
    public int curPlayer;
    /// <summary>
    /// Each InitRound flips this flag, so reversed rows swap roles only in every other game.
    /// </summary>
    public bool IsRotate = true;
    public Round[] roundDef;

    public void Start() {
        if (IsDone) {return;}

        IsDone=true;
        CS1.myWC.Start();
        LoadRoundTable();
    }

    private void Update()
    {
        if (IsTimeRunning)
        {
            curTime-=Time.deltaTime;
            theSlider.OnInitButton();

            CS1.myLD.StartUpdate(false);

            if (curTime<0f)
            {
                IsTimeRunning=false;
                curTime=0f;
                CS1.myWC.SetWindow(WindowsController.TypeWindows.Score);
                CS1.myWC.myScore.InitScore();
                CS1.myWC.PlayEndSound();
                return;
            } else
            {
                // Boundaries fall every timePerRound/numberWordPerRound seconds, and a click plays
                // only while the team is behind pace. Take 60 seconds and 6 words: curClick starts
                // at 50 and drops to 40 just below 50. With no word found the test is 50 > 49.98
                // and it clicks; after one word it is 40 > 49.98 and it stays silent.
                if (curTime < curClick)
                {
                    curClick-=(CS1.myWC.timePerRound/CS1.myWC.numberWordPerRound);
                    if ((1f-(wordsFound + 1f)/CS1.myWC.numberWordPerRound)*CS1.myWC.timePerRound>curTime) {CS1.myWC.PlayClickSound(); }
                }
                // curClickSeconds starts at 5, so a tick plays each second during the last five
                // seconds.
                if (curTime < curClickSeconds)
                {
                    curClickSeconds-=1f;
                    CS1.myWC.PlayClickSound();
                }
            }
        }
        // One-shot dry run: for numberPlayers+2 it walks every round of the block, logs each line,
        // awards one point per round and logs the totals.
        if (IsTest) {
            IsTest=false;
            Debug.Log((CS1.myWC.numberPlayers+2).ToString() + "  " + (CS1.myWC.playMode!=WindowsController.allModes.Simultaneously).ToString());
            InitRound(CS1.myWC.numberPlayers+2, CS1.myWC.playMode!=WindowsController.allModes.Simultaneously);
            while(NextRound()) {
                Debug.Log(GetLineRound());
                if (CS1.myWC.playMode==WindowsController.allModes.Simultaneously) {
                    SetTeamPoints(1);
                } else {
                    SetTeamPoints();
                }
            }
            Debug.Log(GetLinePoints());
        }
        if (TimerNoButtonOK>0f) {
            TimerNoButtonOK-=Time.deltaTime;
        }
        if (TimerNoButtonNOK>0f) {
            TimerNoButtonNOK-=Time.deltaTime;
        }
    }

    /// <summary>
    /// Start/cancel button. A running timer cancels to MotPasse, and a proposal round goes to
    /// MotPasse while LEDs remain or to the score otherwise. An idle screen starts a question.
    /// </summary>
    public void OnStart()
    {
        if (IsTimeRunning) {
            IsTimeRunning=false;
            CS1.myWC.SetWindow(WindowsController.TypeWindows.MotPasse);
        } else if (IsProposalRunning) {
            if (myLedControl.nLeds>0) {
                CS1.myWC.SetWindow(WindowsController.TypeWindows.MotPasse);
            } else {
                CS1.myWC.SetWindow(WindowsController.TypeWindows.Score);
                CS1.myWC.myScore.InitScore();
            }
        } else {
            InitQuestion();
        }
    }

    /// <summary>
    /// Prepares the screen for the row at curRound, so NextRound must already have set curRound and
    /// the marker letters.
    /// </summary>
    public void FirstInit() {
        IsTimeRunning=false;
        IsProposalRunning=false;
        // The counter is relative to the block: startRound 10, curRound 11 and numberRound 4 give
        // (2/4).
        theTitleText.TextDico=CS1.myLD.GetLangDico("$QSTTitle") + " (" + (curRound-startRound + 1) + "/" + numberRound + ")";
        for (int j=0;j<myObjs.Count;j++) {Destroy(myObjs[j]);}
        myObjs.Clear();
        if (CS1.myWC.playMode!=WindowsController.allModes.TotalProposal) {
            curTime=CS1.myWC.timePerRound;
            theSlider.myCurveFactor=CS1.myWC.timePerRound;
            theSlider.OnInitButton();
            // One marker per boundary between words, at fraction (i+1)/numberWordPerRound; four
            // words give 0.25, 0.5 and 0.75.
            for (int i=0;i<CS1.myWC.numberWordPerRound-1;i++) {
                GameObject myStep=Instantiate(refStep, Vector3.zero, Quaternion.identity, myStepContainer);
                myStep.GetComponent<meshAdjustNew>().myMargin.x=((float)(i+1)/(float)CS1.myWC.numberWordPerRound);
                myStep.SetActive(true);
                myObjs.Add(myStep);
            }
            myLedControl.gameObject.SetActive(false);
            theSlider.gameObject.SetActive(true);
        } else {
            myLedControl.InitLeds(CS1.myWC.numberProposalPerRound);
            myLedControl.gameObject.SetActive(true);
            theSlider.gameObject.SetActive(false);
        }
        iword=0;
        wordsFound=0;
        // Called for its side effect of setting playerFrom, playerTo1 and playerTo2, which the
        // layout calls below read.
        theLastTeam=GetLineRound(-1);

        switch (CS1.myWC.playMode) {
        case WindowsController.allModes.TimeLimit:
            myRules.TextDico=CS1.myLD.GetLangDico("$SoftQSTRule1");
            break;
        case WindowsController.allModes.TotalProposal:
            myRules.TextDico=CS1.myLD.GetLangDico("$SoftQSTRule21") + CS1.myWC.numberProposalPerRound + CS1.myLD.GetLangDico("$SoftQSTRule22");
            break;
        case WindowsController.allModes.Simultaneously:
            myRules.TextDico=CS1.myLD.GetLangDico("$SoftQSTRule3");
            break;
        }
        myRulesMesh.gameObject.SetActive(true);
        SetPlayerProposes();
        if (CS1.myWC.playMode==WindowsController.allModes.Simultaneously) {
            SetPlayerSimultaneous();
        }
        myStartOrCancel.TextDico=CS1.myLD.GetLangDico("$SoftStart");
        myWordItem.SetActive(false);
        myButtonOK.gameObject.SetActive(false);
        myButtonPass.gameObject.SetActive(false);
        mySimultaneous.SetActive(false);
        CS1.myLD.StartUpdate(false);
        TimerNoButtonOK=-1f;
        TimerNoButtonNOK=-1f;
    }

    /// <summary>
    /// Lays out one icon for each player except the proposer. With k players, slots 0 to k-2 show,
    /// and j walks the seats, skipping playerFrom. For k=4 and playerFrom=1 the icons get seats 0,
    /// 2 and 3, and slot 3 is hidden. The tables are read at row k-2 and column i, so k may be at
    /// most 6.
    /// </summary>
    public void SetPlayerSimultaneous() {
        int j=0;
        int k=CS1.myWC.numberPlayers;
        for (int i=0;i<5;i++) {
            if (k>=i+2) {
                if (playerFrom==j) {j++;}
                myPlayerIcon[i].gameObject.SetActive(true);
                myPlayerIcon[i].SetIcon(j);
                float[,] theJ = {
                    {0.5f, 0.5f, 0.5f, 0.5f, 0.5f},
                    {0.25f, 0.75f, 0.5f, 0.5f, 0.5f},
                    {0.2f, 0.8f, 0.5f, 0.5f, 0.5f},
                    {0.4f, 0.8f, 0.2f, 0.6f, 0.5f},
                    {0.16f, 0.5f, 0.84f, 0.32f, 0.68f}
                };
                float[,] theK = {
                    {0.48f, 0.5f, 0.5f, 0.5f, 0.5f},
                    {0.48f, 0.48f, 0.5f, 0.5f, 0.5f},
                    {0.2f, 0.2f, 0.65f, 0.2f, 0.5f},
                    {0.2f, 0.2f, 0.65f, 0.65f, 0.5f},
                    {0.25f, 0.25f, 0.25f, 0.75f, 0.75f}
                };
                float[] theX = {0.45f, 0.45f, 0.45f, 0.32f, 0.32f};
                float[] theY = {0.7f, 0.7f, 0.5f, 0.48f, 0.48f};
                myPlayerIcon[i].myMargin=new Vector2(theJ[k-2,i], theK[k-2,i]);
                myPlayerIcon[i].mySize=new Vector2(theX[k-2], theY[k-2]);
                j++;
            } else {
                myPlayerIcon[i].gameObject.SetActive(false);
            }
        }
    }

    /// <summary>
    /// Reads the seats recorded by the last GetLineRound. A playerTo2 of -1 means the row had a
    /// single receiver.
    /// </summary>
    public void SetPlayerProposes() {
        myPlayerTextFrom.SetIcon(playerFrom);
        if (CS1.myWC.playMode==WindowsController.allModes.Simultaneously) {
            myPlayerTextTo1.gameObject.SetActive(false);
            myPlayerTextTo2.gameObject.SetActive(false);
            myAllTogether.gameObject.SetActive(true);
        } else {
            myAllTogether.gameObject.SetActive(false);
            myPlayerTextTo1.gameObject.SetActive(true);
            myPlayerTextTo1.SetIcon(playerTo1);
            if (playerTo2==-1) {
                myPlayerTextTo2.gameObject.SetActive(false);
            } else {
                myPlayerTextTo2.gameObject.SetActive(true);
                myPlayerTextTo2.SetIcon(playerTo2);
            }
        }
    }

    public void InitQuestion()
    {
        if (CS1.myWC.playMode!=WindowsController.allModes.TotalProposal) {
            IsTimeRunning=true;
            // The first boundary lies one word-step below the full time: 60 seconds and 6 words
            // give 50.
            curClick=CS1.myWC.timePerRound*((CS1.myWC.numberWordPerRound-1f)/CS1.myWC.numberWordPerRound);
            curClickSeconds=5f;
        } else {
            IsProposalRunning=true;
        }

        myRulesMesh.gameObject.SetActive(false);
        myWordItem.SetActive(true);
        myWords=CS1.myWC.myDisplayWords.GetRandomWord(CS1.myWC.numberWordPerRound);
        mySuccess=new int[myWords.Length];
        for (int j=0;j<myWords.Length;j++) {mySuccess[j]=0;}
        // An iword of -1 makes SetNewWord's search begin at word 0.
        iword=-1;
        SetNewWord(iword);
        if (CS1.myWC.playMode==WindowsController.allModes.Simultaneously) {
            myButtonOK.gameObject.SetActive(false);
            myButtonPass.gameObject.SetActive(true);
            mySimultaneous.SetActive(true);
        } else {
            myButtonOK.gameObject.SetActive(true);
            myButtonPass.gameObject.SetActive(true);
            mySimultaneous.SetActive(false);
        }
        SetPlayerProposes();
        myStartOrCancel.TextDico=CS1.myLD.GetLangDico("$SoftCancel");

        CS1.myWC.PlayStartSound();
        CS1.myLD.StartUpdate(false);
    }

    public void OnButtonOk(int i)
    {
        // A repeat press within a second is dropped. A word already found is ignored, but the
        // one-second lock is still set.
        if (TimerNoButtonOK>0f) {return;}
        TimerNoButtonOK=1f;
        if (mySuccess[iword]==1) {return;}
        CS1.myWC.PlayOKSound();
        mySuccess[iword]=1;
        wordsFound++;
        SetTeamPoints(i);

        // Checked in order: all words found ends in victory, then a TotalProposal round with no
        // proposals left ends normally, otherwise the next word is shown.
        if (IsAllSuccess()) 
        { 
            CS1.myWC.SetWindow(WindowsController.TypeWindows.Score);
            CS1.myWC.myScore.InitScore();
            CS1.myWC.PlayVictorySound();
        } else if (CS1.myWC.playMode==WindowsController.allModes.TotalProposal && !myLedControl.IsRemaining()) {
            CS1.myWC.SetWindow(WindowsController.TypeWindows.Score);
            CS1.myWC.myScore.InitScore();
            CS1.myWC.PlayEndSound();
        } else
        {
            SetNewWord(iword);
            CS1.myLD.StartUpdate(false);
        }
    }

    /// <summary>
    /// A passed word is marked 2, which SetNewWord treats as open, so it returns after the other
    /// open words.
    /// </summary>
    public void OnButtonNOk(int i)
    {
        if (TimerNoButtonOK>0f) {return;}
        TimerNoButtonOK=1f;
        mySuccess[iword]=2;
        if (CS1.myWC.playMode==WindowsController.allModes.TotalProposal && !myLedControl.IsRemaining()) {
            CS1.myWC.SetWindow(WindowsController.TypeWindows.Score);
            CS1.myWC.myScore.InitScore();
            CS1.myWC.PlayEndSound();
        } else {
            CS1.myWC.PlayNOKSound();
            SetNewWord(iword);
            CS1.myLD.StartUpdate(false);
        }
    }

    /// <summary>
    /// Takes the next word not in state 1, searching forward from iword and then wrapping to the
    /// start. With states {1,2,3,1} and iword 2, index 3 is found, so the wrap gives 1. If every
    /// word is found, nothing changes, and the current text is spoken either way.
    /// </summary>
    public void SetNewWord(int i)
    {
        int j=-1;
        for (int k=iword+1;k<CS1.myWC.numberWordPerRound;k++) { if (mySuccess[k]!=1) {j=k; break;} }
        if (j==-1) {
            for (int k=0;k<CS1.myWC.numberWordPerRound;k++) { if (mySuccess[k]!=1) {j=k; break;} }
        }
        if (j!=-1) 
        {            
            iword=j;
            mySuccess[iword]=3;
            myWordText.TextDico=CS1.myWC.GetDicoWord(myWords[iword]);
            myWordNumber.TextDico=(iword+1).ToString() + "/" + CS1.myWC.numberWordPerRound.ToString();
            myWordTextDisplayControl.SetWord();
        }
        mySpeak.Speak(myWordText.TextDico);
    }

    /// <summary>
    /// Returns true only when every entry is 1; an empty mySuccess also gives true.
    /// </summary>
    public bool IsAllSuccess()
    {
        for (int k=0;k<mySuccess.Length;k++) { if (mySuccess[k]!=1) {return false;} }
        return true;
    }

    public void OnClickWordPanel(int i)
    {
        
    }

    /// <summary>
    /// Reads the RoundDefinition text resource: a header line, then one round per line.
    /// Tab-separated fields hold the players, teams, block length and round index, then three flags
    /// set by any non-empty cell, six team numbers and six markers. A trailing empty line still
    /// gets an entry, and a missing resource leaves roundDef as it was.
    /// </summary>
    public void LoadRoundTable() {
        TextAsset mytxtData=(TextAsset)Resources.Load("RoundDefinition");
        if (mytxtData != null)
        {
            string[] dataString = mytxtData.text.Split('\n');
            roundDef = new Round[(dataString.Length - 1)];
            for (int i = 1; i < dataString.Length; i++) {
                // Rows with ten fields or fewer keep a default Round. The first four fields go
                // through int.Parse, which throws on non-numeric text.
                roundDef[i-1]=new Round();
                string[] ImportData = dataString[i].Split('\t');
                // Fields missing at the end of a row, up to field 18, count as empty cells.
                if (ImportData.Length>10) {
                    roundDef[i-1].NPlayers=int.Parse(ImportData[0]);
                    roundDef[i-1].NTeams=int.Parse(ImportData[1]);
                    roundDef[i-1].NRounds=int.Parse(ImportData[2]);
                    roundDef[i-1].IRound=int.Parse(ImportData[3]);
                    roundDef[i-1].IsTP = (ImportData[4]!="");
                    roundDef[i-1].IsS = (ImportData[5]!="");
                    roundDef[i-1].IsReverse = (ImportData[6]!="");
                    for (int j=0;j<6;j++) {
                        if (7+j>=ImportData.Length || ImportData[7+j]=="") {
                            roundDef[i-1].Team[j]=0;

                        } else {
                            roundDef[i-1].Team[j]=int.Parse(ImportData[7+j]);
                        }
                    }
                    for (int j=0;j<6;j++) {
                        if (13+j>=ImportData.Length || ImportData[13+j]=="") {
                            roundDef[i-1].Propose[j]=' ';

                        } else {
                            // Only a cell's first character is kept. A blank cell becomes a space,
                            // which matches neither marker letter.
                            roundDef[i-1].Propose[j]=ImportData[13+j][0];
                        }
                    }
                }
            }
        }
    }

    /// <summary>
    /// Takes the first row matching both the player count and the mode as the block start. curRound
    /// sits one below it so the first NextRound lands on that row. If no row matches, the block
    /// fields and the score setup keep their earlier values.
    /// </summary>
    public void InitRound(int NPlayers, bool IsTP) {
        for (int j=0;j<6;j++) {
            TeamPoints[j]=0;
        }
        IsRotate=!IsRotate;
        for (int i=0;i<roundDef.Length;i++) {
            if (roundDef[i].NPlayers==NPlayers && roundDef[i].IsTP==IsTP) { 
                startRound=i;
                curRound=i-1;
                numberRound=roundDef[i].NRounds;
                CS1.myWC.myScore.NTeams=roundDef[startRound].NTeams;
                CS1.myWC.myScore.InitPodiums();
                for (int j=0;j<6;j++) {
                    // Team numbers are 1-based in the table, so a blank cell (0) yields -1 here.
                    CS1.myWC.myScore.AddTeamPodium(roundDef[startRound].Team[j]-1, j);
                }
                return;
            }
        }
    }

    /// <summary>
    /// Returns false once curRound passes the block. Normally 'A' proposes and 'B' receives, and a
    /// reversed row swaps them while IsRotate is set. curPlayer ends as the last seat holding the
    /// proposer letter.
    /// </summary>
    public bool NextRound() {
        curRound++;
        if (curRound>=startRound+numberRound) {return false;}
        theTestChar1 = IsRotate && roundDef[curRound].IsReverse?'A':'B';
        theTestChar2 = IsRotate && roundDef[curRound].IsReverse?'B':'A';
        for (int j=0;j<6;j++) {
            if (roundDef[curRound].Propose[j]==theTestChar2) {
                curPlayer=j;
            }
        }
        return (curRound<(startRound+numberRound))?true:false;
    }

    /// <summary>
    /// Builds the proposer, the propose text and the receivers for a row, default curRound, with
    /// names looked up through PlayerMix. playerFrom becomes the last proposer seat, playerTo1 the
    /// first receiver, and playerTo2 the last later receiver or -1. Rows without IsTP end with the
    /// all-players text and leave playerTo1 and playerTo2 as they were.
    /// </summary>
    public string GetLineRound(int theRound=-1) {
        if (theRound==-1) {theRound=curRound;}
        string theReturn="";
        for (int j=0;j<6;j++) {
            if (roundDef[theRound].Propose[j]==(theTestChar2)) {
                theReturn+=CS1.myWC.myPlayersDef[CS1.myWC.PlayerMix[j]].name + " " + CS1.myLD.GetLangDico("$QSTPropose") + " ";
                playerFrom=j;
            }
        }
        if (!roundDef[theRound].IsTP) {
            theReturn+=CS1.myLD.GetLangDico("$QSTAll");
        } else {
            bool IsFirst=true;
            playerTo2=-1;
            for (int j=0;j<6;j++) {
                if (roundDef[theRound].Propose[j]==(theTestChar1)) {
                    theReturn+=(IsFirst?"":"/")+CS1.myWC.myPlayersDef[CS1.myWC.PlayerMix[j]].name;
                    if (IsFirst) {
                        playerTo1=j;
                    } else {
                        playerTo2=j;
                    }
                    IsFirst=false;

                }
            }
        }
        return theReturn;
    }

    /// <summary>
    /// Given an icon slot, the player behind that icon and the proposer each score. Otherwise,
    /// three-player play outside Simultaneously mode scores the proposer and the first receiver as
    /// seats. All other cases give one point to the first receiver's team.
    /// </summary>
    public void SetTeamPoints(int goodB=-1) {
        if (goodB>-1) {
            TeamPoints[myPlayerIcon[goodB].nplayer]++;
            TeamPoints[playerFrom]++;
            return;
        }
        if (CS1.myWC.numberPlayers==3 && CS1.myWC.playMode!=WindowsController.allModes.Simultaneously) {
            TeamPoints[playerFrom]++;
            TeamPoints[playerTo1]++;
        } else {
            for (int j=0;j<6;j++) {
                if (roundDef[curRound].Propose[j]==(theTestChar1)) {
                    TeamPoints[roundDef[curRound].Team[j]-1]++;;
                    return;
                }
            }
        }
    }

    /// <summary>
    /// Rows without IsTP list each seat with its points. IsTP rows list each team with its members
    /// comma-joined, where team j gathers the seats whose Team equals j+1.
    /// </summary>
    public string GetLinePoints() {
        string theReturn="";
        if (!roundDef[startRound].IsTP) {
            for (int j=0;j<roundDef[startRound].NPlayers;j++) {
                theReturn+=CS1.myLD.GetLangDico("$SoftPlayer") + " " + CS1.myWC.myPlayersDef[CS1.myWC.PlayerMix[j]].name + " : " + (TeamPoints[j]).ToString() + "\n";
            }
        } else {
            for (int j=0;j<roundDef[startRound].NTeams;j++) {
                bool IsFirst=true;
                theReturn+=CS1.myLD.GetLangDico("$SoftEquipe") + " ";
                for (int k=0;k<6;k++) {
                    if (roundDef[startRound].Team[k]==j+1) {
                        theReturn+=(IsFirst?"":", ")+CS1.myWC.myPlayersDef[CS1.myWC.PlayerMix[k]].name;
                        IsFirst=false;
                    }
                }
                theReturn+=" : " + (TeamPoints[j]).ToString() + " " + CS1.myLD.GetLangDico("$SoftPoints") + "\n";
            }
        }
        return theReturn;
    }

    /// <summary>
    /// One table row: Team holds each seat's 1-based team number (0 for none) and Propose its
    /// marker letter.
    /// </summary>
    public class Round {
        public int NPlayers;
        public int NTeams;
        public int NRounds;
        public int IRound;
        public bool IsTP;
        public bool IsS;
        public bool IsReverse;
        public int[] Team=new int[6];
        public char[] Propose=new char[6];
    }

}
