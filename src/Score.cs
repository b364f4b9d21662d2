/*
 * Builds the end-of-round score screen. Teams are reset with InitPodiums and filled with
 * AddTeamPodium. InitScore then writes the title, the found and failed words and the points line,
 * and finishes with SetPodium. SetPodium ranks teams by TeamPoints and instantiates one podium per
 * team, with width set by its player share, height by its rank, and up to three player icons.
 * Start allocates fixed arrays for six teams, so NTeams must not exceed 6, and OnOK leaves the
 * screen.
 */
using UnityEngine;
public class Score : MonoBehaviour
{
    public Questions myQuestion;
    public rtlTextAdjust myLastEquipe;
    public rtlTextAdjust myLastResult;
    public rtlTextAdjust myTotalPoints;
    public rtlTextAdjust theTitleText;
    public rtlTextAdjust theFinalResult;
    public int NTeams;
    public TeamDef[] myTeams;
    public int[] TeamOrder;
    public meshAdjustNew[] Podiums;
    public GameObject refPodium;
    public Transform podiumContainer;
    /// <summary>
    /// Start is public and may run more than once; this flag keeps the six-slot arrays from being
    /// reallocated, which would drop registered teams.
    /// </summary>
    private bool IsStarted = false;
    private GameObject[] myPodiumObjs;
    public void Start()
    {
        if (!IsStarted)
        {
            IsStarted = true;
            myTeams = new TeamDef[6];
            for (int i = 0; i < 6; i++)
            {
                myTeams[i] = new TeamDef();
                myTeams[i].Players = new int[3];
            }
            TeamOrder = new int[6];
            Podiums = new meshAdjustNew[6];
            myPodiumObjs = new GameObject[6];
        }
    }

    // Update is called once per frame
    void Update()
    {

    }


    /// <summary>
    /// Resets all six teams, not just NTeams, and should run before players are registered with
    /// AddTeamPodium.
    /// </summary>
    public void InitPodiums()
    {
        for (int i = 0; i < 6; i++)
        {
            myTeams[i].NPlayers = 0;
            myTeams[i].Points = 0;
            myTeams[i].teamDone = false;
        }
    }

    /// <summary>
    /// A negative team skips the player. Players has three slots, so a team takes at most three
    /// calls between InitPodiums resets.
    /// </summary>
    public void AddTeamPodium(int team,int player)
    {
        if (team > -1)
        {
            myTeams[team].Players[myTeams[team].NPlayers] = player;
            myTeams[team].NPlayers++;
        }
    }

    public void SetPodium()
    {
        for (int i = 0; i < NTeams; i++)
        {
            myTeams[i].teamDone = false;
            myTeams[i].Points = CS1.myWC.myQuestions.TeamPoints[i];
        }

        // Selection sort on Points, highest first: each pass picks the best team not yet done. The
        // strict > keeps the lower index first among ties, so points 5, 8, 5 give TeamOrder 1, 0,
        // 2.
        int j = 0;
        for (int i = 0; i < NTeams; i++)
        {
            int vmax = -1;
            for (int k = 0; k < NTeams; k++)
            {
                if (!myTeams[k].teamDone)
                {
                    if (myTeams[k].Points > vmax)
                    {
                        j = k;
                        vmax = myTeams[k].Points;
                    }
                }
            }
            TeamOrder[i] = j;
            myTeams[j].teamDone = true;
        }


        // Removes the podiums of the previous call; Unity's null comparison also treats already
        // destroyed entries as null.
        for (int i = 0; i < 6; i++)
        {
            if (Podiums[i] != null)
            {
                Destroy(Podiums[i].gameObject);
            }
        }

        float curX = 0f;
        float curZ = 1f;
        for (int i = 0; i < NTeams; i++)
        {
            int N = myTeams[TeamOrder[i]].NPlayers;
            GameObject pObj = Instantiate(refPodium, podiumContainer);
            Podiums[i] = pObj.GetComponent<meshAdjustNew>();
            Podiums[i].gameObject.SetActive(true);
            // Height falls with rank, but a team tied with the one before keeps its height; with
            // NTeams 3 and no ties the heights are 0.667, 0.444 and 0.222.
            if ((i == 0) || (myTeams[TeamOrder[i]].Points != myTeams[TeamOrder[i - 1]].Points))
            {
                curZ = (1f - (float)i / (float)NTeams) / 1.5f;
            }


            // Width is the team's share of all players, so with 6 players a 2-player team takes a
            // third of the row. curX is the running left edge, and the podium is drawn at 90% of
            // its width.
            float curSizeX = (float)N / (float)CS1.myWC.numberPlayers;

            Podiums[i].myMargin = new Vector2(curX + curSizeX / 2, 1f - curZ / 2);
            Podiums[i].mySize = new Vector2(curSizeX * 0.9f, curZ);

            curX = curX + curSizeX;


            Podiums[i].GetComponentsInChildren<rtlTextAdjust>()[0].TextDico = myTeams[TeamOrder[i]].Points.ToString();

            // GetComponentsInChildren also returns the podium's own meshAdjustNew at index 0, so
            // 1, 5 and 9 address the three icon slots of the refPodium hierarchy. Icon k is
            // centred at (k+0.5)/N, for example 0.25 and 0.75 for two players.
            meshAdjustNew[] children = Podiums[i].GetComponentsInChildren<meshAdjustNew>();
            if (N > 0)
            {
                children[1].gameObject.SetActive(true);
                PlayerIconController P = children[1].GetComponent<PlayerIconController>();
                P.SetIcon(myTeams[TeamOrder[i]].Players[0]);
                P.myMargin = new Vector2(0.5f / N, 0f);
                P.mySize = new Vector2((1f / curSizeX) / 0.9f * N / CS1.myWC.numberPlayers, (1f / curZ) / 3);
            }
            else
            {
                children[1].gameObject.SetActive(false);
            }

            if (N > 1)
            {
                children[5].gameObject.SetActive(true);
                PlayerIconController P = children[5].GetComponent<PlayerIconController>();
                P.SetIcon(myTeams[TeamOrder[i]].Players[1]);
                P.myMargin = new Vector2(1.5f / N, 0f);
                P.mySize = new Vector2((1f / curSizeX) / 0.9f * N / CS1.myWC.numberPlayers, (1f / curZ) / 3);
            }
            else
            {
                children[5].gameObject.SetActive(false);
            }

            if (N > 2)
            {
                children[9].gameObject.SetActive(true);
                PlayerIconController P = children[9].GetComponent<PlayerIconController>();
                P.SetIcon(myTeams[TeamOrder[i]].Players[2]);
                P.myMargin = new Vector2(2.5f / N, 0f);
                P.mySize = new Vector2((1f / curSizeX) / 0.9f * N / CS1.myWC.numberPlayers, (1f / curZ) / 3);
            }
            else
            {
                children[9].gameObject.SetActive(false);
            }
        }
    }

    public void InitScore()
    {
        for (int i = 0; i < CS1.myWC.numberWordPerRound; i++)
        {

        }

        // The round count starts from startRound, so startRound 2 and curRound 3 with numberRound
        // 4 read "(2/4)".
        theTitleText.TextDico = CS1.myLD.GetLangDico("$ScoreTitle") + " (" + (CS1.myWC.myQuestions.curRound - CS1.myWC.myQuestions.startRound + 1).ToString() + "/" + CS1.myWC.myQuestions.numberRound.ToString() + ")";
        myLastEquipe.TextDico = CS1.myWC.myQuestions.theLastTeam;

        float RestTime = CS1.myWC.myQuestions.curTime;

        string myLine;
        bool IsFirst;
        myLine = CS1.myLD.GetLangDico("$ScoreFound") + ": ";
        IsFirst = true;
        // A mySuccess of 1 lists the word as found, and the failed list below takes 2 and up, so a
        // 0 appears in neither.
        for (int i = 0; i < CS1.myWC.numberWordPerRound; i++)
        {
            if (CS1.myWC.myQuestions.mySuccess[i] == 1)
            {
                myLine += (IsFirst ? "" : ", ") + CS1.myWC.GetDicoWord(CS1.myWC.myQuestions.myWords[i]);
                IsFirst = false;
            }
        }

        myLine += "\n\n";
        if (CS1.myWC.myQuestions.IsAllSuccess() == true)
        {
            // The time message needs every word found, a mode other than TotalProposal and time
            // left; F0 rounds, so 12.6 shows as 13.
            if ((CS1.myWC.playMode == WindowsController.allModes.TotalProposal) || (RestTime <= 0f))
            {
                myLine += CS1.myLD.GetLangDico("$ScoreWellDone");
            }
            else
            {
                myLine += CS1.myLD.GetLangDico("$ScoreWDTime1") + " " + RestTime.ToString("F0") + " " + CS1.myLD.GetLangDico("$ScoreWDTime2");
            }
        }
        else
        {
            myLine += CS1.myLD.GetLangDico("$ScoreFailed") + ": ";
            IsFirst = true;
            for (int i = 0; i < CS1.myWC.numberWordPerRound; i++)
            {
                if (CS1.myWC.myQuestions.mySuccess[i] >= 2)
                {
                    myLine += (IsFirst ? "" : ", ") + CS1.myWC.GetDicoWord(CS1.myWC.myQuestions.myWords[i]);
                    IsFirst = false;
                }
            };
        }
        myLastResult.TextDico = myLine;

        myTotalPoints.TextDico = CS1.myWC.myQuestions.GetLinePoints();

        // True on the final round, for example curRound 4 with startRound 1 and numberRound 4, and
        // this selects the total rather than the interim heading.
        bool myLast = (CS1.myWC.myQuestions.curRound - CS1.myWC.myQuestions.startRound + 1) == CS1.myWC.myQuestions.numberRound;

        theFinalResult.TextDico = CS1.myLD.GetLangDico(myLast ? "$ScoreTotal" : "$ScoreInter");

        SetPodium();
    }

    public void OnOK()
    {

        // When NextRound returns true, FirstInit reinitialises the questions and the Question
        // window opens; otherwise the MotPasse window opens.
        if (CS1.myWC.myQuestions.NextRound())
        {
            CS1.myWC.myQuestions.FirstInit();
            CS1.myWC.SetWindow(WindowsController.TypeWindows.Question);
        }
        else
        {
            CS1.myWC.SetWindow(WindowsController.TypeWindows.MotPasse);
        }
    }

    /// <summary>
    /// Player ids sit in Players[0..NPlayers), Points is copied from TeamPoints, and teamDone marks
    /// teams SetPodium has already ranked.
    /// </summary>
    public class TeamDef
    {
        public int NPlayers;
        public int[] Players;
        public int Points;
        public bool teamDone;
    }
}
