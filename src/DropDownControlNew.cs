/*
 * Drives one settings dropdown: a button shows a label and the current value of the setting chosen
 * by theParam, and clicking it opens a vertical list of choices taken from dictionary entries.
 * Start lays out the button parts and, when refDico starts with '$', loads the choices as
 * refDico+1, refDico+2 and so on; Update reloads them whenever the language changes.
 * DropDownActivate builds the list and marks this control active in CS1.myS1.theParamActivated,
 * which InputController reads to block other input. Picking a choice calls DropDownSelect, which
 * writes the setting into CS1.myWC, refreshes the value text and saves the configuration; any
 * other release closes the list through Update.
 */
using System;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.SceneManagement;
using TMPro;

public class DropDownControlNew : MonoBehaviour
{
    /// <summary>
    /// The settings a dropdown can edit; Null means no dropdown list is open.
    /// </summary>
    public enum myParam
    {
        Null,
        Lang,
        colorMode,
        playMode,
        playTheme,
        NbPlayers,
        WordRound,
        TimeRound,
        ProposalRound
    };

    public myParam theParam = myParam.Lang;


    public string[] valuesFr;    // all possibilities
    public string[] valuesEn;
    public string[] valuesDico; // all possibilities
    /// <summary>
    /// A key starting with '$' is a prefix for numbered dictionary entries; any other key is the
    /// literal text of the only value.
    /// </summary>
    public string refDico;
    /// <summary>
    /// Number of choices in valuesDico: 1 for a plain refDico, otherwise the count of consecutive
    /// numbered keys that were found.
    /// </summary>
    private int nItems;

    /// <summary>
    /// Language the choices were last built for; -1 makes the first Update rebuild them.
    /// </summary>
    public int oldLang = -1;
    /// <summary>
    /// Passed as GroupSize to every text of this control.
    /// </summary>
    public int allGroupSize = -1;

    public rtlTextAdjust theTextMain;  // main text on the button
    public rtlTextAdjust theTextData;  // value of the parameter
    public meshAdjustNew theRectData;       // data of the text box
    public meshAdjustNew theRectArrow;      // data of the arrow box
    /// <summary>
    /// Fraction of the button width given to the main label; the value text gets 0.9 - factor.
    /// </summary>
    public float factor = 0.4f;

    public GameObject DropUpObj;
    public GameObject DropMiddleObj;
    public GameObject[] DropMiddleList;
    public GameObject DropDownObj;

    /// <summary>
    /// Set when the list opens, so that the Update which follows skips the close check once; every
    /// Update clears it at the end.
    /// </summary>
    private bool IsActivatedInThisFrame;

    // Use this for initialization
    void Start()
    {
        // Invoked directly so that these controllers have run their setup before theLang and the
        // dictionary are read below.
        CS1.myWC.Start();
        // Fixed at 20 slots; InitOnLang fills them from index 0 upward.
        valuesDico = new string[20];
        for (int i = 0; i < 20; i++)
        {
            valuesDico[i] = "";
        }

        DropUpObj.SetActive(false);
        DropMiddleObj.SetActive(false);
        DropDownObj.SetActive(false);

        theTextMain.TextDico = refDico;

        theTextData.GroupSize = allGroupSize;
        theTextMain.GroupSize = allGroupSize;

        oldLang = -1;

        // Layout derived from factor. With 0.4: label width 0.4, value width 0.5 with its margin
        // at 0.4 + 0.25 = 0.65, value box width 0.6 / 0.5 = 1.2, and arrow width about 0.4167 -
        // 0.2500 = 0.1667.
        theTextMain.mySize = new Vector2(factor, theTextMain.mySize.y);
        theTextData.mySize = new Vector2(0.9f - factor, theTextData.mySize.y);
        theTextData.myMargin = new Vector2(factor + theTextData.mySize.x / 2.0f, theTextData.myMargin.y);

        theRectData.mySize = new Vector2((1.0f - factor) / (1.0f - factor - 0.1f), theRectData.mySize.y);
        theRectData.myMargin = new Vector2(theRectData.mySize.x, theRectData.myMargin.y);

        theRectArrow.mySize = new Vector2(0.250002f / (1.0f - factor) + 1.0f - 1.25001f, theRectArrow.mySize.y);
        theRectArrow.myMargin = new Vector2(0.22000201f / (1.0f - factor) + 1.9f - 1.10001f, theRectArrow.myMargin.y);

        CS1.myLD.Start();

        // A '$' key expands to numbered entries, while any other key is shown as its own single
        // value; refDico must be non-empty here because its first character is read.
        if (refDico[0] == '$')
        {
            InitOnLang();
            SetData();
        }
        else
        {
            nItems = 1;
            valuesDico[0] = refDico;
        }
    }

    public void SetData()
    {
        // Points the value text at the entry for the current setting: refDico "$P" with GetParam()
        // returning 2 gives the key "$P3", because entries are numbered from 1.
        if (refDico != "")
        {
            if (refDico.Length > 0 && refDico[0] == '$')
            {
                theTextData.TextDico = refDico + (GetParam() + 1).ToString();
            }
            else
            {
                theTextData.TextDico = refDico;
            }
            CS1.myLD.StartUpdate();
        }
    }

    void FixedUpdate()
    {
    }

    void Update()
    {
        // Rebuilds on a language change, which includes the first frame because oldLang starts at
        // -1.
        if (oldLang != CS1.myWC.theLang)
        {
            oldLang = CS1.myWC.theLang;
            if (refDico[0] == '$')
            {
                InitOnLang();
                SetData();
            }
        }

        // UpdateInput samples at most once per Time.time value, so calling it here reuses the
        // frame's input if InputController has already run.
        CS1.myIC.UpdateInput();

        // Any release while this control owns the open list closes it; each item gets one more
        // Update call before it is hidden or destroyed.
        if (CS1.myIC.isUpDropDown && !IsActivatedInThisFrame && CS1.myS1.theParamActivated == theParam)
        {
            DropUpObj.GetComponent<rtlTextAdjust>().Update();
            for (int i = 0; i < nItems - 2; i++)
            {
                DropMiddleList[i].GetComponent<rtlTextAdjust>().Update();
            }
            DropDownObj.GetComponent<rtlTextAdjust>().Update();

            DropDownUnSelect();
            CS1.myS1.theParamActivated = myParam.Null;
        }
        IsActivatedInThisFrame = false;
        return;
    }

    public void InitOnLang()
    {
        // Looks up refDico+1, refDico+2 and onward until the dictionary answers "BADDATA", and
        // that return is the only way out of the loop; with three entries, nItems ends at 3.
        nItems = 0;
        bool IsFinish = false;
        while (!IsFinish)
        {
            string theData = CS1.myLD.GetLangDico(refDico + (nItems + 1).ToString());
            if (theData == "BADDATA")
                return;
            valuesDico[nItems] = theData;
            nItems++;
        }
        return;
    }

    public void DropDownActivate()
    {
        // Clicking the button of the list that is already open closes it instead of reopening it.
        if (CS1.myS1.theParamActivated == theParam)
        {
            DropDownUnSelect();
            return;
        }

        { // first element
            // Items carry 1-based indices so that DropDownSelect can treat 0 as no choice; the
            // first item sits at vertical margin 1.5 and each following one 0.8 further down.
            DropUpObj.SetActive(true);

            rtlTextAdjust lTextAdjust = DropUpObj.GetComponent<rtlTextAdjust>();

            lTextAdjust.GroupSize = allGroupSize;
            lTextAdjust.TextDico = valuesDico[0];

            lTextAdjust.myMargin.y = 1.5f;
            lTextAdjust.mySize.x = theTextData.mySize.x;
            lTextAdjust.myMargin.x = theTextData.myMargin.x;

            lTextAdjust.myEvent.RemoveAllListeners();
            int thisIndex = 1;
            lTextAdjust.myEvent.AddListener(() => DropDownSelect(thisIndex));

            lTextAdjust.Start();
            lTextAdjust.SetTextPos();
            lTextAdjust.GetComponentInChildren<meshAdjustNew>().ComputeAdjust();
        }

        // Middle items are clones of DropMiddleObj for entries 1 to nItems-2. With nItems 4 there
        // are two clones at margins 2.3 and 3.1 with indices 2 and 3, and the last item gets index
        // 4 at 3.9.
        DropMiddleList = new GameObject[nItems - 2];
        for (int i = 0; i < nItems - 2; i++)
        {
            DropMiddleList[i] = Instantiate(DropMiddleObj, transform);
            DropMiddleList[i].SetActive(true);

            rtlTextAdjust lTextAdjust = DropMiddleList[i].GetComponent<rtlTextAdjust>();

            lTextAdjust.GroupSize = allGroupSize;
            lTextAdjust.TextDico = valuesDico[i + 1];

            lTextAdjust.myMargin.y = (i + 1) * 0.8f + 1.5f;
            lTextAdjust.mySize.x = theTextData.mySize.x;
            lTextAdjust.myMargin.x = theTextData.myMargin.x;

            lTextAdjust.myEvent.RemoveAllListeners();
            // A fresh local inside the loop body, so each listener keeps its own index instead of
            // capturing the shared loop variable.
            int thisIndex = i + 2;
            lTextAdjust.myEvent.AddListener(() => DropDownSelect(thisIndex));

            // Cleared before Start because Instantiate copies the template's field values,
            // including this flag.
            lTextAdjust.IsStarted = false;
            lTextAdjust.Start();
            lTextAdjust.SetTextPos();
            lTextAdjust.GetComponentInChildren<meshAdjustNew>().ComputeAdjust();

        }

        DropDownObj.SetActive(true);

        { // last element
            rtlTextAdjust lTextAdjust = DropDownObj.GetComponent<rtlTextAdjust>();

            lTextAdjust.GroupSize = allGroupSize;
            lTextAdjust.TextDico = valuesDico[nItems - 1];

            lTextAdjust.myMargin.y = (nItems - 1) * 0.8f + 1.5f;
            lTextAdjust.mySize.x = theTextData.mySize.x;
            lTextAdjust.myMargin.x = theTextData.myMargin.x;

            lTextAdjust.myEvent.RemoveAllListeners();
            int thisIndex = nItems;
            lTextAdjust.myEvent.AddListener(() => DropDownSelect(thisIndex));

            // Marks this list as open; from here on InputController suppresses normal clicks and
            // keys until the list closes.
            CS1.myS1.theParamActivated = theParam;
            IsActivatedInThisFrame = true;

            lTextAdjust.Start();
            lTextAdjust.SetTextPos();
            lTextAdjust.GetComponentInChildren<meshAdjustNew>().ComputeAdjust();
        }

        CS1.myLD.StartUpdate();
    }

    public void DropDownSelect(int iButton)
    {
        // iButton comes 1-based from the item listeners, and 0 does nothing; the list closes
        // first, then the decremented index is stored into the matching CS1.myWC setting.
        if (iButton > 0)
        {
            DropDownUnSelect();
            CS1.myS1.theParamActivated = myParam.Null;

            iButton--; // offset for $

            if (iButton < 0)
                return;

            switch (theParam)
            {
                case myParam.Lang:
                    // A language change reloads and refilters the word dictionary and resets the
                    // word display.
                    CS1.myWC.theLang = iButton;
                    CS1.myWC.myDisplayWords.LoadDico();
                    CS1.myWC.myDisplayWords.OnFilterDico();
                    CS1.myWC.myDisplayWords.DoDisplay();
                    CS1.myWC.myDisplayWords.myFrequency.OnInitButton();
                    CS1.myWC.myDisplayWords.InitWords();
                    break;
                case myParam.colorMode:
                    CS1.myWC.colVersion = iButton;
                    break;
                case myParam.playMode:
                    CS1.myWC.playMode = (WindowsController.allModes)iButton;
                    CS1.myWC.myMotDePasse.OnSetTimeProposal();
                    break;
                case myParam.playTheme:
                    CS1.myWC.playTheme = iButton;
                    CS1.myWC.myDisplayWords.myFilter.SetData();
                    CS1.myWC.myDisplayWords.mySynchronizeFilter.SetData();
                    CS1.myWC.myDisplayWords.OnFilterDico();
                    CS1.myWC.myDisplayWords.DoDisplay();
                    CS1.myWC.myDisplayWords.myFrequency.OnInitButton();
                    CS1.myWC.myDisplayWords.InitWords();
                    break;
                case myParam.ProposalRound:
                    CS1.myWC.iNPR = iButton;
                    // The index is always stored, but the per-round value only when the index
                    // falls inside the lookup array; otherwise the previous value stays.
                    if (iButton < CS1.myWC.nPPR.Length)
                        CS1.myWC.numberProposalPerRound = CS1.myWC.nPPR[iButton];
                    break;
                case myParam.NbPlayers:
                    // The first choice means two players; GetParam subtracts 2 to map back.
                    CS1.myWC.numberPlayers = 2 + iButton;
                    CS1.myWC.myOptionController.ResetPlayers();
                    break;
                case myParam.WordRound:
                    CS1.myWC.iWPR = iButton;
                    if (iButton < CS1.myWC.nWPR.Length)
                        CS1.myWC.numberWordPerRound = CS1.myWC.nWPR[iButton];
                    break;
                case myParam.TimeRound:
                    CS1.myWC.iTPR = iButton;
                    if (iButton < CS1.myWC.nTPR.Length)
                        CS1.myWC.timePerRound = CS1.myWC.nTPR[iButton];
                    break;
            }
            // Refreshes the value text to show the new choice, then persists the configuration.
            SetData();
            CS1.myWC.SaveConf();
        }
    }

    private void DropDownUnSelect()
    {
        // Hides the first and last items and destroys the clones; DropMiddleList keeps the
        // destroyed references until the next open replaces the array, and resetting
        // theParamActivated is left to the caller.
        DropUpObj.SetActive(false);
        for (int i = 0; i < nItems - 2; i++)
        {
            UnityEngine.Object.Destroy(DropMiddleList[i]);
        }
        DropDownObj.SetActive(false);
    }

    public int GetParam()
    {
        // Returns the current setting as a 0-based choice index, the inverse of DropDownSelect's
        // mapping; Null and unmatched values give 0.
        switch (theParam)
        {
            case myParam.Lang:
                return CS1.myWC.theLang;
            case myParam.colorMode:
                return CS1.myWC.colVersion;
            case myParam.playMode:
                return (int)CS1.myWC.playMode;
            case myParam.playTheme:
                return CS1.myWC.playTheme;
            case myParam.ProposalRound:
                return CS1.myWC.iNPR;
            case myParam.NbPlayers:
                return CS1.myWC.numberPlayers - 2;
            case myParam.WordRound:
                return CS1.myWC.iWPR;
            case myParam.TimeRound:
                return CS1.myWC.iTPR;
        }
        return 0;
    }


};
