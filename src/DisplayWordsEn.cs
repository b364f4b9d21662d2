/*
 * Loads an English word list once, from the fixed resource SUBTLEX-US. It filters the list by a
 * frequency threshold plus either part-of-speech flags or an animal tag, and draws random distinct
 * words from the result. StartIt parses the semicolon-separated file, then runs DoDisplay and
 * InitWords. The flags and threshold are mirrored into standard Unity Toggle, Slider and
 * TMP_Dropdown widgets. OnToggle, OnChangeFrequency and OnFilterDico read the widgets back,
 * refilter and save through myWC, and GetRandomWord draws from the myFilteredWords and count that
 * DoDisplay leaves.
 */
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class DisplayWordsEn : MonoBehaviour
{
    public class wordclass
    {
        public string     Name;
        public float      Frequency;
        public wordtypeEn Type;
        public bool       IsAnimal;
    }
    /// <summary>
    /// Word types taken from the data's part-of-speech labels; GetType turns unknown labels into
    /// Noun.
    /// </summary>
    public enum wordtypeEn
    {
        Adjective=0,
        Adverb=1,
        Conjonction=2,
        Determiner=3,
        Interjection=4,
        Noun=5,
        Preposition=6,
        Verb=7,
    }

    public bool                IsAdjectiveEn = true;
    public bool                IsAdverbEn = true;
    public bool                IsConjonctionEn = true;
    public bool                IsDeterminerEn = true;
    public bool                IsInterjectionEn = true;
    public bool                IsNounEn = true;
    public bool                IsPrepositionEn = true;
    public bool                IsVerbEn = true;
    public bool                IsAnimalEn = false;
    /// <summary>
    /// Minimum frequency, used as an exclusive bound: a word needs a strictly greater frequency to
    /// be listed.
    /// </summary>
    public float               frequencyEn;
    public Toggle              myAdjective;
    public Toggle               myAdverb;
    public Toggle               myConjonction;
    public Toggle               myDeterminer;
    public Toggle               myInterjection;
    public Toggle               myNoun;
    public Toggle               myPreposition;
    public Toggle               myVerb;
    public Slider              myFrequency;
    public TextMeshProUGUI     myFrequencyText;
    public TextMeshProUGUI     myResult;
    public TMP_Dropdown        myFilter;
    /// <summary>
    /// Dropdown index of the last preset, written back to the dropdown by InitWords.
    /// </summary>
    public int                 SimpleFilterEn;
    private string[] wordlines;
    public  int                count;
    public WindowsController   myWC;
    public int[]               myFilteredWords;
    public float               FrequencyFactor = 1000;

    /// <summary>
    /// InitWords clears this while it writes widget values. Setting isOn or value raises the
    /// widgets' change events, so OnToggle and OnFilterDico return early instead of reading
    /// half-updated widgets.
    /// </summary>
    private bool               IsToggleActive = true;
    private bool               IsStarted;
    public  wordclass[]         myWords;

    public void StartIt()
    {
        if(IsStarted == true)
        {
            return;
        }
        IsStarted= true;
        // Caches the shared window controller for the SaveConf and SetWindow calls.
        myWC = CS1.myWC;

        TextAsset words = Resources.Load<TextAsset>("SUBTLEX-US");
        
        if(words)
        {

            wordlines = words.text.Split('\n');

            // Same header and trailing-newline handling as the tab-separated loader: the first
            // line is skipped and an empty last element is not counted.
            if(wordlines[wordlines.Length-1]=="")
            {
                myWords = new wordclass[wordlines.Length - 2];
            }
            else
            {
                myWords = new wordclass[wordlines.Length - 1];
            }

            myFilteredWords = new int[myWords.Length];


            for (int i = 0; i< myWords.Length;i++)
            {
                myWords[i] = new wordclass();
                // Columns are 0 name, 1 part-of-speech label, 2 frequency and 3 animal tag, so
                // every data line needs at least 4 semicolon-separated fields.
                string [] s = wordlines[i + 1].Split(';');
                myWords[i].Name      = s[0];
                // Parsed with invariant culture, so '.' is the decimal separator whatever the
                // device locale.
                myWords[i].Frequency = float.Parse(s[2], System.Globalization.CultureInfo.InvariantCulture);
                myWords[i].Type      = GetType(s[1]);
                // The tag is set when the column is neither empty nor a lone carriage return left
                // by CRLF line endings.
                myWords[i].IsAnimal  = ((s[3] != "")&&(s[3] != "\r"));
            }

            DoDisplay();
            InitWords();
        }


    }

    /// <summary>
    /// Matches labels exactly and case-sensitively. The data's "Conjunction" maps to Conjonction,
    /// and "Noun" or any unknown label stays Noun.
    /// </summary>
    private wordtypeEn GetType(string data)
    {
        wordtypeEn type = wordtypeEn.Noun;

        if (data == "Adjective")
        {
            type = wordtypeEn.Adjective;
        }
        if(data == "Adverb")
        {
            type = wordtypeEn.Adverb;
        }
        if(data == "Conjunction")
        {
            type = wordtypeEn.Conjonction;
        }
        if(data == "Determiner")
        {
            type = wordtypeEn.Determiner;
        }
        if(data == "Interjection")
        {
            type = wordtypeEn.Interjection;
        }
        if(data == "Preposition")
        {
            type = wordtypeEn.Preposition;
        }
        if(data == "Verb")
        {
            type = wordtypeEn.Verb;
        }
        return type;
    }
    // Update is called once per frame
    void Update()
    {

    }

    public void InitWords()
    {
        IsToggleActive = false;
        myAdjective.isOn = IsAdjectiveEn;
        myAdverb.isOn         = IsAdverbEn;
        myConjonction.isOn   = IsConjonctionEn;
        myDeterminer.isOn   = IsDeterminerEn;
        myInterjection.isOn = IsInterjectionEn;
        myNoun.isOn              = IsNounEn;
        myPreposition.isOn  = IsPrepositionEn;
         myVerb.isOn             = IsVerbEn;

        // Inverse of the cubic mapping in OnChangeFrequency: the slider holds the cube root of
        // frequencyEn / FrequencyFactor. For example, 550 / 1000 = 0.55 gives about 0.819.
        myFrequency.value = Mathf.Pow((frequencyEn / FrequencyFactor),1f/3);
        myFrequencyText.text  = "Frequency "+frequencyEn.ToString();
        myFilter.value        = SimpleFilterEn;
        IsToggleActive          = true;
    }

    public void OnToggle()
    {
        if (IsToggleActive == false)
        {
            return;
        }
        IsAdjectiveEn = myAdjective.isOn;
        IsAdverbEn = myAdverb.isOn;
        IsConjonctionEn = myConjonction.isOn;
        IsDeterminerEn = myDeterminer.isOn;
        IsInterjectionEn = myInterjection.isOn;
        IsNounEn = myNoun.isOn;
        IsPrepositionEn = myPreposition.isOn;
        IsVerbEn = myVerb.isOn;
        // A manual toggle change leaves the animal filter, so the type flags decide selection
        // again.
        IsAnimalEn               = false;

        DoDisplay();
        myWC.SaveConf();
    }

    public void OnChangeFrequency()
    {
        // Cubing the slider value gives finer threshold steps near 0. For example, 0.819 cubed is
        // about 0.549, which times 1000 gives a threshold of about 549.
        frequencyEn = (myFrequency.value * myFrequency.value * myFrequency.value) * FrequencyFactor;

        myFrequencyText.text = "Frequency " + frequencyEn.ToString();
        DoDisplay();
        myWC.SaveConf();
    }


    public void DoDisplay()
    {
        string result = "";
        count          = 0;
        bool IsSelected = false;

        for (int i = 0; i < myWords.Length; i++)
        {
            // The comparison is strict, unlike in DisplayWords, so a word at exactly frequencyEn
            // is left out.
            if (myWords[i].Frequency > frequencyEn)
            {
                // The animal tag overrides the part-of-speech flags. Every wordtypeEn value has a
                // case, so IsSelected is always reassigned.
                if (IsAnimalEn)
                {
                    IsSelected = myWords[i].IsAnimal;
                }
                else
                {
                    switch (myWords[i].Type)
                    {
                        case wordtypeEn.Adjective:
                            IsSelected = IsAdjectiveEn;
                            break;
                        case wordtypeEn.Adverb:
                            IsSelected = IsAdverbEn;
                            break;
                        case wordtypeEn.Conjonction:
                            IsSelected = IsConjonctionEn;
                            break;
                        case wordtypeEn.Determiner:
                            IsSelected = IsDeterminerEn;
                            break;
                        case wordtypeEn.Interjection:
                            IsSelected = IsInterjectionEn;
                            break;
                        case wordtypeEn.Noun:
                            IsSelected = IsNounEn;
                            break;
                        case wordtypeEn.Preposition:
                            IsSelected = IsPrepositionEn;
                            break;
                        case wordtypeEn.Verb:
                            IsSelected = IsVerbEn;
                            break;
                    }
                }
                if (IsSelected)
                {
                    myFilteredWords[count] = i;
                    count++;
                    // Tested after the increment, so at most 19 names appear in the preview.
                    if (count < 20)
                    {
                        result = result + myWords[i].Name + ", ";
                    }
                }
            }
        }
        myResult.text = "Number of words : " + count.ToString()+"\n"+ result;
    }

    /// <summary>
    /// Redraws until each pick differs from earlier ones; once all count words are taken, the
    /// remaining picks may repeat, and count 0 yields -1.
    /// </summary>
    public int[] GetRandomWord(int nwords)
    {
        int[] select = new int[nwords];
        int i;
        int k;
        bool IsNotIdentic;
        for (i = 0; i < nwords; i++)
        {
            select[i] = -1;
        }

        i = 0;
        IsNotIdentic = false;
        while (IsNotIdentic==false)
        {
            // Random.Range with int bounds excludes the upper bound, giving 0 to count-1. Only the
            // current slot is redrawn after a clash.
            select[i] = Random.Range(0, count);
            if (select[i] >= count)
            {
                select[i] = count-1;
            }
            IsNotIdentic = true;
            for (k = 0; k < i; k++)
            {
                // A clash counts only while i < count. From i == count on, no distinct position is
                // left, so any draw is accepted.
                if (select[i] == select[k] && i < count)
                {
                    IsNotIdentic = false;
                }
            }
            if (IsNotIdentic)
            {
                i = i + 1;
                if (i == nwords)
                {
                    return select;
                }
                IsNotIdentic = false;
            }
        }
        return select;
    }

    public void OnOK()
    {
        myWC.SetWindow(WindowsController.TypeWindows.Main);
    }

    public void OnFilterDico()
    {
        if (!IsToggleActive)
        {
            return;
        }

        // The dropdown index selects the preset and is kept so that InitWords can restore it.
        SimpleFilterEn = myFilter.value;

        switch(SimpleFilterEn)
        {
            // Easy keeps only nouns above 3800. Normal adds adjectives and verbs above 2400, and
            // Difficult also adds adverbs and determiners above 550.
            case 0: //Easy
                IsAdjectiveEn    = false;
                IsAdverbEn       = false;
                IsConjonctionEn  = false;
                IsDeterminerEn   = false;
                IsInterjectionEn = false;
                IsNounEn         = true;
                IsPrepositionEn  = false;
                IsVerbEn         = false;
                IsAnimalEn       = false;
                frequencyEn      = 3800;
                break;
            case 1://Normal
                IsAdjectiveEn    = true;
                IsAdverbEn       = false;
                IsConjonctionEn  = false;
                IsDeterminerEn   = false;
                IsInterjectionEn = false;
                IsNounEn         = true;
                IsPrepositionEn  = false;
                IsVerbEn         = true;
                IsAnimalEn       = false;
                frequencyEn      = 2400;
                break;
            case 2://Difficult
                IsAdjectiveEn    = true;
                IsAdverbEn       = true;
                IsConjonctionEn  = false;
                IsDeterminerEn   = true;
                IsInterjectionEn = false;
                IsNounEn         = true;
                IsPrepositionEn  = false;
                IsVerbEn         =  true;
                IsAnimalEn       = false;
                frequencyEn      = 550;
                break;
            case 3: //Animal
                IsAdjectiveEn    = false;
                IsAdverbEn       = false;
                IsConjonctionEn  = false;
                IsDeterminerEn   = false;
                IsInterjectionEn = false;
                IsNounEn         = true;
                IsPrepositionEn  = false;
                IsVerbEn         = false;
                // With IsAnimalEn set, DoDisplay ignores the type flags, so the noun flag here
                // only affects what the toggle shows.
                IsAnimalEn       = true;
                frequencyEn      = 55;
                break;

        }

        // Refilters, then pushes the new flags, threshold and dropdown index into the widgets
        // while the handlers are guarded.
        DoDisplay();
        InitWords();
    }

}
