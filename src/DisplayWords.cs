/*
 * Loads the current language's tab-separated word list from Resources and filters it by a
 * frequency threshold plus either a theme tag or a set of part-of-speech flags. It shows a count
 * and a sample of the result and draws random distinct words from it. StartIt loads once, and
 * Update reloads, refilters and refreshes the widgets whenever CS1.myWC.theLang changes.
 * OnFilterDico applies a preset chosen by CS1.myWC.playTheme, and OnToggle and OnChangeFrequency
 * refilter after widget changes. DoDisplay fills myFilteredWords and count, which GetRandomWord
 * draws from, so it must run after each load before any words are drawn.
 */
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class DisplayWords : MonoBehaviour
{
    /// <summary>
    /// Per-language settings, indexed by CS1.myWC.theLang: the resource name to load, the
    /// thresholds that the Easy, Normal and Difficult presets copy into CS1.myWC.dicoFrequency, the
    /// curve values handed to the frequency slider, and whether the determiner toggle is shown.
    /// </summary>
    [System.Serializable]
    public class DicoData
    {
        public string                   dicoName;
        public float freqEasy;
        public float freqMedium;
        public float freqDifficult;
        public bool                     IsLoaded;
        public Slider100ControlNew.curveType myCurveType;
        public float myCurveFactor=1;
        public bool HasDeterminer=true;
    }

    /// <summary>
    /// Part-of-speech preset. OnFilterDico reads entries 0 to 2 for the Easy, Normal and Difficult
    /// themes, so myDefPOS needs at least three entries.
    /// </summary>
    [System.Serializable]
    public class DefPOS
    {
        public bool HasAdverb;
        public bool HasAdjective;
        public bool HasCondition;
        public bool HasDeterminer;
        public bool HasInterjection;
        public bool HasNoun;
        public bool HasPreposition;
        public bool HasVerb;
    }

    [System.Serializable]
    public class wordclass
    {
        public string   Name;
        public float    Frequency;
        public wordtype Type;
        public bool     IsKid;
        public bool     IsAnimal;
        public bool     IsBody;
        public bool     IsCooking;
        public bool     IsScience;
        public bool     IsSport;
        public bool     IsHarry;
        /// <summary>
        /// Marks words already drawn by GetRandomWord. DoDisplay clears it for every word, so the
        /// drawing pool starts over after each refilter.
        /// </summary>
        public bool     HasBeenSelected;
    }

    public enum wordtype
    {
        Adjective=0,
        Adverb=1,
        Condition=2,
        Determiner=3,
        Noun=4,
        Interjection=5,
        Preposition=6,
        Verb=7,
        /// <summary>
        /// Given by GetType to any unknown code. Such words are selected only in theme modes, where
        /// the part of speech is ignored.
        /// </summary>
        None=8,
    }

    public DicoData[]         myDicos;
    public DefPOS[]         myDefPOS;
    public wordclass[]         myWords;
    public bool                HasAdverb;
    public bool                HasAdjective;
    public bool                HasCondition;
    public bool                HasDeterminer;
    public bool                HasInterjection;
    public bool                HasNoun;
    public bool                HasPreposition;
    public bool                HasVerb;
    public bool                IsKid;
    public bool                IsAnimal;
    public bool                IsBody;
    public bool                IsCooking;
    public bool                IsScience;
    public bool                IsSport;
    public bool                IsHarry;

    public ToogleControl       myAdjective;
    public ToogleControl myAdverb;
    public GameObject              myDeterminerObj;
    public ToogleControl           myCondition;
    public ToogleControl myDeterminer;
    public ToogleControl           myNoun;
    public ToogleControl           myInterjection;
    public ToogleControl           myPreposition;
    public ToogleControl           myVerb;
    public Slider100ControlNew     myFrequency;
    public rtlTextAdjust           myFrequencyText;
    public rtlTextAdjust           myResult;
    public DropDownControlNew      myFilter;
    public DropDownControlNew      mySynchronizeFilter;


    private string[] wordlines;
    public int       count;
    /// <summary>
    /// Indices into myWords of the words that passed the last DoDisplay; only the first count
    /// entries are valid.
    /// </summary>
    public int[]               myFilteredWords;

    public float               FrequencyFactor = 1000;
    /// <summary>
    /// Starts at -1 so that Update loads and filters on the first frame.
    /// </summary>
    public int oldLang = -1;
    private bool IsToggleActive = true;
    private bool IsStarted;
    /// <summary>
    /// Picks made by the GetRandomWord call in progress. It is kept as a field so
    /// GetNextAvailableIndex can mark them again after it resets the pool.
    /// </summary>
    private int[] select;

    public void StartIt()
    {
        // Repeated calls return here, so StartIt loads the dictionary only once; later language
        // changes are handled by Update.
        if(IsStarted==true)
        {
            return;
        }

        IsStarted = true;
        LoadDico();

        myFrequency.OnInitButton();
        InitWords();
    }

    public bool LoadDico()
    {

        // Resources.Load returns null when no asset has that name; the method then returns false
        // and keeps the previous myWords.
        TextAsset words = Resources.Load<TextAsset>(myDicos[CS1.myWC.theLang].dicoName);

        if (words)
        {

            wordlines = words.text.Split('\n');

            if (wordlines[wordlines.Length - 1] == "")
            {
                myWords = new wordclass[wordlines.Length - 2];
            }
            else
            {
                myWords = new wordclass[wordlines.Length - 1];
            }

            myFilteredWords = new int[myWords.Length];


            for (int i = 0; i < myWords.Length; i++)
            {
                myWords[i] = new wordclass();
                // Columns are 0 name, 1 part-of-speech code, 2 frequency and 3 to 9 theme tags, so
                // every data line needs at least 10 tab-separated fields.
                string[] s = wordlines[i + 1].Split('\t');
                myWords[i].Name = s[0];
                // An empty frequency counts as 0. Invariant culture makes '.' the decimal
                // separator whatever the device locale.
                myWords[i].Frequency = (s[2] == "") ? 0 : float.Parse(s[2], System.Globalization.CultureInfo.InvariantCulture);
                myWords[i].Type = GetType(s[1]);
                // A tag counts as set when its column holds anything other than nothing or a lone
                // carriage return, which CRLF line endings leave in the last column.
                myWords[i].IsKid = (((s[3]!="")&&(s[3] != "\r")));
                myWords[i].IsAnimal = (((s[4] != "") && (s[4] != "\r")));
                myWords[i].IsBody = (((s[5] != "") && (s[5] != "\r")));
                myWords[i].IsCooking = (((s[6] != "") && (s[6] != "\r")));
                myWords[i].IsScience = (((s[7] != "") && (s[7] != "\r")));
                myWords[i].IsSport = (((s[8] != "") && (s[8] != "\r")));
                myWords[i].IsHarry = (((s[9] != "") && (s[9] != "\r")));
                myWords[i].HasBeenSelected = false;
            }
            // Copied from the language settings so that the frequency slider uses this
            // dictionary's curve.
            myFrequency.myCurveType = myDicos[CS1.myWC.theLang].myCurveType;
            myFrequency.myCurveFactor = myDicos[CS1.myWC.theLang].myCurveFactor;
            // Hides the determiner toggle for languages whose settings have HasDeterminer off.
            myDeterminerObj.SetActive(myDicos[CS1.myWC.theLang].HasDeterminer);
            return true;
        }
        return false;
    }

    /// <summary>
    /// Maps the three-letter code to a word type by exact, case-sensitive match. Any other code,
    /// including one with surrounding whitespace, gives None.
    /// </summary>
    private wordtype GetType(string data)
    {
        wordtype type = wordtype.None;

        if (data == "ADJ")
        {
            type = wordtype.Adjective;
        }
        if (data == "ADV")
        {
            type = wordtype.Adverb;
        }
        if (data == "CON")
        {
            type = wordtype.Condition;
        }
        if (data == "DET")
        {
            type = wordtype.Determiner;
        }
        if (data == "NOM")
        {
            type = wordtype.Noun;
        }
        if (data == "ONO")
        {
            type = wordtype.Interjection;
        }
        if (data == "PRE")
        {
            type = wordtype.Preposition;
        }
        if (data == "VER")
        {
            type = wordtype.Verb;
        }
        return type;
    }
    // Update is called once per frame
    void Update()
    {
        if (oldLang != CS1.myWC.theLang)
        {
            oldLang = CS1.myWC.theLang;
            // The return value is ignored here; if the new language's resource is missing,
            // filtering runs on the previous word list.
            LoadDico();

            DoDisplay();
            InitWords();
        }
    }

    public void InitWords()
    {
        // Pushes each part-of-speech flag into its toggle as 1 or 0, then refreshes the frequency
        // slider and the filter dropdown.
        myAdjective.refpos = HasAdjective ? 1 : 0;
        myAdverb.refpos = HasAdverb ? 1 : 0;
        myCondition.refpos = HasCondition ?  1 : 0;
        myDeterminer.refpos = HasDeterminer ?  1 : 0;
        myNoun.refpos = HasNoun ? 1 : 0;
        myInterjection.refpos = HasInterjection ?  1 : 0;
        myPreposition.refpos = HasPreposition ? 1 : 0;
        myVerb.refpos = HasVerb ? 1 : 0;


        myFrequency.OnInitButton();

        myFilter.SetData();
    }

    public void OnToggle()
    {
        // Clearing every theme flag sends DoDisplay to its part-of-speech branch, so toggle
        // changes take effect even after a theme preset.
        IsKid = false;
        IsAnimal = false;
        IsBody = false;
        IsCooking = false;
        IsScience = false;
        IsSport = false;
        IsHarry = false;

        DoDisplay();
        CS1.myWC.SaveConf();
        CS1.myLD.StartUpdate(false);
    }

    public void OnChangeFrequency()
    {
            // Thresholds at or below 0.01 snap to 0. Every word then passes the inclusive test in
            // DoDisplay, including words whose frequency column was empty.
            if(CS1.myWC.dicoFrequency<=0.01f)
            {
            CS1.myWC.dicoFrequency = 0;
        }

        DoDisplay();
        CS1.myWC.SaveConf();
    }


    public void DoDisplay()
    {
        string result = "";
        count          = 0;
        bool IsSelected = false;

        for (int i = 0; i < myWords.Length; i++)
        {
            // Cleared for every word, filtered or not, so drawing starts on a fresh pool after
            // each refilter.
            myWords[i].HasBeenSelected = false;
            // The threshold is inclusive: a word whose frequency equals dicoFrequency is kept.
            if (myWords[i].Frequency >= CS1.myWC.dicoFrequency)
            {
                // Theme flags are checked in a fixed order, and only the first one that is set
                // counts. A theme ignores the word's part of speech entirely.
                if(IsKid==true)
                {
                    IsSelected = myWords[i].IsKid;
                }
                else if(IsAnimal==true)
                {
                    IsSelected = myWords[i].IsAnimal;
                }
                else if (IsBody == true)
                {
                    IsSelected = myWords[i].IsBody;
                }
                else if (IsCooking == true)
                {
                    IsSelected = myWords[i].IsCooking;
                }
                else if (IsScience == true)
                {
                    IsSelected = myWords[i].IsScience;
                }
                else if (IsSport == true)
                {
                    IsSelected = myWords[i].IsSport;
                }
                else if (IsHarry == true)
                {
                    IsSelected = myWords[i].IsHarry;
                }
                else
                {
                    // Type None matches no case and is not selected.
                    switch (myWords[i].Type)
                    {
                        case wordtype.Adjective:
                            IsSelected = HasAdjective;
                            break;
                        case wordtype.Adverb:
                            IsSelected = HasAdverb;
                            break;
                        case wordtype.Condition:
                            IsSelected = HasCondition;
                            break;
                        case wordtype.Determiner:
                            IsSelected = HasDeterminer;
                            break;
                        case wordtype.Noun:
                            IsSelected = HasNoun;
                            break;
                        case wordtype.Interjection:
                            IsSelected = HasInterjection;
                            break;
                        case wordtype.Preposition:
                            IsSelected = HasPreposition;
                            break;
                        case wordtype.Verb:
                            IsSelected = HasVerb;
                            break;
                        default:
                            IsSelected = false;
                            break;
                    }
                }
                if (IsSelected)
                {
                    // Stores the word's index in myWords. myFilteredWords is as long as myWords,
                    // so count cannot overrun it.
                    myFilteredWords[count] = i;
                    count++;
                    // count is tested after the increment, so the preview lists only the first 19
                    // matches, each followed by ", ". With 25 matches, the text shows 25 and 19
                    // names.
                    if (count < 20)
                    {
                        result = result + myWords[i].Name + ", ";
                    }
                }
            }
        }
        // The label text comes from CS1.myLD.GetLangDico with the key $SoftNWords.
        myResult.TextDico = CS1.myLD.GetLangDico("$SoftNWords") + " : " + count.ToString()+"\n"+ result;
    }

    /// <summary>
    /// Returns positions in myFilteredWords, not indices in myWords, so callers map them through
    /// myFilteredWords. Each pick is marked HasBeenSelected, so later picks, in this call and in
    /// later calls, avoid it until the pool is used up or DoDisplay runs again.
    /// </summary>
    public int[] GetRandomWord(int nwords)
    {
        select = new int[nwords];
        int i;
        for (i = 0; i < nwords; i++)
        {
            select[i] = -1;
        }

        for (int ncount=0; ncount < nwords;ncount++)
        {
            select[ncount] = GetNextAvailableIndex(ncount);
            myWords[myFilteredWords[select[ncount]]].HasBeenSelected = true;
        }
        return select;
    }

    /// <summary>
    /// Starts at a random position and scans forward to the end, then wraps from 0 to just before
    /// the start, returning the first position whose word has not yet been drawn.
    /// </summary>
    private int GetNextAvailableIndex(int curindex)
    {
        int index=Random.Range(0,count);

        if(index>=count)
        {
            index = count-1;
        }

        for (int ncount=index; ncount < count;ncount++)
        {
            if(myWords[myFilteredWords[ncount]].HasBeenSelected==false)
            {
                return ncount;    
            }
        }

        for(int j=0;j<index;j++)
        {
            if(myWords[myFilteredWords[j]].HasBeenSelected ==false )
            {
                return j;
            }
        }

        // Every word in the pool is taken, so the pool is cleared and only the picks already made
        // in this call are marked again; picks within one call therefore stay distinct.
        for(int j=0;j<count;j++)
        {
            myWords[myFilteredWords[j]].HasBeenSelected = false;
        }

        for(int j=0;j<curindex;j++)
        {
            myWords[myFilteredWords[select[j]]].HasBeenSelected = true;
        }
        // With curindex < count, at least one position is free after the reset, so the recursion
        // finds it without going any deeper. Otherwise more words were asked for than the pool
        // holds, and the random start is returned as a repeat. For example, with count 3 and
        // nwords 5, the first three picks differ and the last two repeat earlier ones.
        if(curindex<count)
        {
            return GetNextAvailableIndex(curindex);
        }
        return index;
    }
    public void OnOK()
    {
        // Switches the shared window controller back to the main window.
        CS1.myWC.SetWindow(WindowsController.TypeWindows.Main);
    }

    public void OnFilterDico()
    {
        if (!IsToggleActive)
        {
            return;
        }

        // playTheme values 0 to 2 are difficulty presets taken from myDefPOS and the current
        // language's thresholds. Values 3 to 9 select one theme tag and enable every part of
        // speech. Any other value changes no flag but still refilters.
        int i = CS1.myWC.playTheme;

        switch (i)
        {
            case 0: //Easy
                HasAdjective    = myDefPOS[i].HasAdjective;
                HasAdverb       = myDefPOS[i].HasAdverb;
                HasCondition    = myDefPOS[i].HasCondition;
                HasDeterminer   = myDefPOS[i].HasDeterminer;
                HasInterjection = myDefPOS[i].HasInterjection;
                HasNoun         = myDefPOS[i].HasNoun;
                HasPreposition  = myDefPOS[i].HasPreposition;
                HasVerb         = myDefPOS[i].HasVerb;
                IsKid = false;
                IsAnimal = false;
                IsBody = false;
                IsCooking = false;
                IsScience = false;
                IsSport = false;
                IsHarry = false;
                
                CS1.myWC.dicoFrequency = myDicos[CS1.myWC.theLang].freqEasy;
                break;
            case 1://Normal
                HasAdjective = myDefPOS[i].HasAdjective;
                HasAdverb = myDefPOS[i].HasAdverb;
                HasCondition = myDefPOS[i].HasCondition;
                HasDeterminer = myDefPOS[i].HasDeterminer;
                HasInterjection = myDefPOS[i].HasInterjection;
                HasNoun = myDefPOS[i].HasNoun;
                HasPreposition = myDefPOS[i].HasPreposition;
                HasVerb = myDefPOS[i].HasVerb;
                IsKid = false;
                IsAnimal = false;
                IsBody = false;
                IsCooking = false;
                IsScience = false;
                IsSport = false;
                IsHarry = false;
                CS1.myWC.dicoFrequency = myDicos[CS1.myWC.theLang].freqMedium;
                break;
            case 2://Difficult
                HasAdjective = myDefPOS[i].HasAdjective;
                HasAdverb = myDefPOS[i].HasAdverb;
                HasCondition = myDefPOS[i].HasCondition;
                HasDeterminer = myDefPOS[i].HasDeterminer;
                HasInterjection = myDefPOS[i].HasInterjection;
                HasNoun = myDefPOS[i].HasNoun;
                HasPreposition = myDefPOS[i].HasPreposition;
                HasVerb = myDefPOS[i].HasVerb;
                IsKid = false;
                IsAnimal = false;
                IsBody = false;
                IsCooking = false;
                IsScience = false;
                IsSport = false;
                IsHarry = false;
                CS1.myWC.dicoFrequency = myDicos[CS1.myWC.theLang].freqDifficult;
                break;
            case 3: //Kid
                IsKid = true;
                IsAnimal = false;
                IsBody = false;
                IsCooking = false;
                IsScience = false;
                IsSport = false;
                IsHarry = false;
                // The Kid, Animal, Body and Cooking themes set the threshold to 0. The Science,
                // Sport and Harry themes below leave the current threshold as it is.
                CS1.myWC.dicoFrequency = 0;

                HasAdjective = true;
                HasAdverb = true;
                HasCondition = true;
                HasDeterminer = true;
                HasInterjection = true;
                HasNoun = true;
                HasPreposition = true;
                HasVerb = true;
                break;
            case 4: //Animal
                IsKid = false;
                IsAnimal = true;
                IsBody = false;
                IsCooking = false;
                IsScience = false;
                IsSport = false;
                IsHarry = false;
                CS1.myWC.dicoFrequency = 0;
                HasAdjective = true;
                HasAdverb = true;
                HasCondition = true;
                HasDeterminer = true;
                HasInterjection = true;
                HasNoun = true;
                HasPreposition = true;
                HasVerb = true;
                break;
            case 5: //Body
                IsKid = false;
                IsAnimal = false;
                IsBody = true;
                IsCooking = false;
                IsScience = false;
                IsSport = false;
                IsHarry = false;
                CS1.myWC.dicoFrequency = 0;
                HasAdjective = true;
                HasAdverb = true;
                HasCondition = true;
                HasDeterminer = true;
                HasInterjection = true;
                HasNoun = true;
                HasPreposition = true;
                HasVerb = true;
                break;
            case 6://Cooking
                IsKid = false;
                IsAnimal = false;
                IsBody = false;
                IsCooking = true;
                IsScience = false;
                IsSport = false;
                IsHarry = false;
                CS1.myWC.dicoFrequency = 0;
                HasAdjective = true;
                HasAdverb = true;
                HasCondition = true;
                HasDeterminer = true;
                HasInterjection = true;
                HasNoun = true;
                HasPreposition = true;
                HasVerb = true;
                break;
            case 7: //Science
                IsKid = false;
                IsAnimal = false;
                IsBody = false;
                IsCooking = false;
                IsScience = true;
                IsSport = false;
                IsHarry = false;

                HasAdjective = true;
                HasAdverb = true;
                HasCondition = true;
                HasDeterminer = true;
                HasInterjection = true;
                HasNoun = true;
                HasPreposition = true;
                HasVerb = true;
                break;
            case 8: //Sport
                IsKid = false;
                IsAnimal = false;
                IsBody = false;
                IsCooking = false;
                IsScience = false;
                IsSport = true;
                IsHarry = false;

                HasAdjective = true;
                HasAdverb = true;
                HasCondition = true;
                HasDeterminer = true;
                HasInterjection = true;
                HasNoun = true;
                HasPreposition = true;
                HasVerb = true;
                break;
            case 9: //Harry
                IsKid = false;
                IsAnimal = false;
                IsBody = false;
                IsCooking = false;
                IsScience = false;
                IsSport = false;
                IsHarry = true;

                HasAdjective = true;
                HasAdverb = true;
                HasCondition = true;
                HasDeterminer = true;
                HasInterjection = true;
                HasNoun = true;
                HasPreposition = true;
                HasVerb = true;
                break;

        }

        // Refilters first so that count and myFilteredWords match the new flags, then pushes the
        // flags to the toggles and the slider.
        DoDisplay();
        InitWords();
    }
}
