/*
 * Places a TextMeshPro label inside its parent's area using fractional margin and size, aligns it
 * by theTextPos, and fills it from TextDico, translated through CS1.myLD.GetLangDico when it
 * starts with '$'. Layout runs on the first Update and again whenever CS1.myS1.DoRedrawAll is
 * raised. Labels sharing a GroupSize index auto-size in Update and record the smallest size in
 * CS1.myLD.textGroupSize; in LateUpdate each one adopts that minimum times GroupFactor, so the
 * group ends up with one common size. myEvent fires when the input flag for the label's kind is
 * set while the pointer is over it, and helper methods reorder characters of mixed Hebrew and
 * other text using TextMeshPro word and line info.
 */
using UnityEngine;
using TMPro;
using UnityEngine.Events;

public class textAdjust : MonoBehaviour
{
    public spriteAdjust.imagePos theTextPos;
    public spriteAdjust.imageParent theParent;

    public string TextFr;
    public string TextEn;
    public string TextDico;

    private TextMeshPro myText;
    public RectTransform myTransform;
    public CRect myRect;
    /// <summary>
    /// Anchor point as fractions of the parent area, x from the left and y from the top; theTextPos
    /// decides which point of the box sits there (its centre for Center, its top-left corner for
    /// LeftUp). mySize is the box's share of the parent's width and height.
    /// </summary>
    public Vector2 myMargin = new Vector2(0.05f, 0.05f);
    public Vector2 mySize = new Vector2(0.5f, 0.1f);

    private Vector3 halfScreenSize;
    private float zpos;
    private bool FirstRedrawAllDone;
    public bool DoAdjust, IsThisAdjust;
    public UnityEvent myEvent;
    /// <summary>
    /// Index into CS1.myLD.textGroupSize; -1 keeps the label out of every group.
    /// </summary>
    public int GroupSize=-1;
    /// <summary>
    /// When false, the label takes the group size but never lowers it.
    /// </summary>
    public bool GroupAdjust = true;
    /// <summary>
    /// Multiplier on the group size: 1.2 with a group minimum of 24 gives 28.8.
    /// </summary>
    public float GroupFactor = 1f;
    /// <summary>
    /// Set when layout runs in Update, so LateUpdate applies the group size only on those frames.
    /// </summary>
    private bool DoUpdating;
    public bool IsDropDown;
    public bool IsOption;
    public bool IsIndicator;
    public bool IsBonus;

    public bool IsOneDone;
    private int pelsato;
    // Start is called before the first frame update
    void Start()
    {
        myText = GetComponentInChildren<TextMeshPro>();
        myTransform = GetComponentInChildren<RectTransform>();
        FirstRedrawAllDone = false;
        DoUpdating = false;
    }

    // Update is called once per frame
    public void Update()
    {
        // Rather than laying out at once, this asks CS1.myLD.StartUpdate for a global redraw.
        if (DoAdjust)
        {
            DoAdjust = false;
            if (IsThisAdjust) IsThisAdjust=true;
            CS1.myLD.StartUpdate();
        }
        // Runs on the first frame after Start, then on frames where the global redraw flag is
        // raised.
        if (CS1.myS1.DoRedrawAll || !FirstRedrawAllDone)
        {
            // While CS1.IsMeshUpdateBlocked is set, layout waits and FirstRedrawAllDone stays
            // false, so the first layout is retried on later frames.
            if (!CS1.IsMeshUpdateBlocked)
            {
                DoUpdating = true;
                // Without a text component, the method returns before the click check.
                if (myText == null) return;
                if (TextDico != "" && TextDico != null)
                {
                    // Keys starting with '$' are translated and other text is shown as is; an
                    // empty or null TextDico keeps the current text.
                    if (TextDico.Length > 0 && TextDico[0] == '$') myText.text = CS1.myLD.GetLangDico(TextDico);
                    else myText.text = TextDico;
                }
                SetTextPos();
                // Auto sizing is switched on and the mesh rebuilt immediately, so fontSize holds
                // the fitted size for this frame. Only a smaller size lowers the group entry,
                // which InitTextGroupSize resets to 10000 when a redraw starts.
                if (GroupSize > -1)
                {
                    myText.enableAutoSizing = true;
                    myText.ForceMeshUpdate();
                    float x = myText.fontSize;
                    if (x < CS1.myLD.textGroupSize[GroupSize] && GroupAdjust) CS1.myLD.textGroupSize[GroupSize] = x;
                    DoUpdating = true;
                }
                
                FirstRedrawAllDone = true;
            }
        }        

        // Input state is refreshed every frame, and the flag tested depends on the label's kind:
        // dropdown, option, indicator and bonus labels each read their own isUp flag.
        CS1.myIC.UpdateInput();
        bool isUp = IsDropDown ? CS1.myIC.isUpDropDown
            : IsOption ? CS1.myIC.isUpOption
            : IsIndicator ? CS1.myIC.isUpIndicator
            : IsBonus ? CS1.myIC.isUpBonus
            : CS1.myIC.isUp;
        // Screen-space hit test against this label's RectTransform.
        if(isUp && RectTransformUtility.RectangleContainsScreenPoint(myTransform, CS1.myIC.mousePosObj))
        {
            myEvent.Invoke();
        }

    }

    private void LateUpdate()
    {
        IsOneDone = false;
        if (!DoUpdating) return;
        DoUpdating=false;
        // 10000 means no member has reported a size, so auto sizing is left on. LateUpdate runs
        // after every Update in the frame, so all members laid out this frame have reported by
        // now; with fitted sizes 30 and 24, the group holds 24.
        if (GroupSize > -1 && CS1.myLD.textGroupSize[GroupSize]<10000f)
        {
            myText.enableAutoSizing = false;
            myText.fontSize = CS1.myLD.textGroupSize[GroupSize]*GroupFactor;
        }
    }
    private void OnEnable()
    {
    }
    public void SetTextPos()
    {
        // Calls Start so the component references exist even when another component calls this
        // before this one has started.
        Start();
        zpos = myText.transform.position.z;
        Vector3 ovect,sizeVect,posVect,relsize;
        // A FullScreen label uses the world-space extent CS1.myLD.RealScreenSize, which is
        // replaced by the scale and offset of the nearest mainAdjust parent when there is one.
        if (theParent == spriteAdjust.imageParent.FullScreen)
        {
            halfScreenSize = CS1.myLD.RealScreenSize;
            ovect = Vector3.zero;
            mainAdjust[] m = GetComponentsInParent<mainAdjust>();
            if (m.Length >0)
            {
                m[0].ComputeMainAdjust();
                halfScreenSize=m[0].theScale;
                ovect=m[0].theOffset;
            }
        }
        else
        {
            // Otherwise the area comes from the parent's meshAdjustNew rectangle, or failing that
            // from a parent textAdjust laid out first by recursion; with neither, nothing changes.
            meshAdjustNew m = transform.parent.GetComponent<meshAdjustNew>();
            if(m!=null)
            {
                m.ComputeAdjust();
                ovect = m.myRect.Center();
                ovect.z=0;
                halfScreenSize=m.myRect.Size()/2;
            }
            else
            {
                textAdjust t=transform.parent.GetComponent<textAdjust>();
                if(t!=null)
                {
                    t.SetTextPos();
                    ovect=t.myTransform.position;
                    ovect.z=0;
                    halfScreenSize=t.myTransform.sizeDelta/2;
                }
                else
                {
                    return;
                }
            }
        }
        // Example: a half size of (5, 3) with mySize (0.5, 0.1) gives a 5 by 0.6 box, and myMargin
        // (0.05, 0.05) puts the anchor at x = 5 * (-0.45) * 2 = -4.5 and y = 3 * 0.45 * 2 = 2.7
        // from the area centre.
        sizeVect = new Vector3(halfScreenSize.x * mySize.x * 2, halfScreenSize.y * mySize.y * 2, 1);
        posVect = new Vector3(halfScreenSize.x * (myMargin.x-0.5f) * 2, halfScreenSize.y *(0.5f-myMargin.y) * 2, zpos)+ovect;
        // Each case moves the box centre away from the anchor so the named side or corner lands on
        // it; LeftUp, for example, shifts right by half the width and down by half the height.
        switch (theTextPos)
        {
            case spriteAdjust.imagePos.Center:
            case spriteAdjust.imagePos.Adjust:
                myText.horizontalAlignment = HorizontalAlignmentOptions.Center;
                myText.verticalAlignment = VerticalAlignmentOptions.Middle;
                break;
            case spriteAdjust.imagePos.LeftUp:
                posVect.x += sizeVect.x / 2;
                posVect.y -= sizeVect.y / 2;
                myText.horizontalAlignment = HorizontalAlignmentOptions.Left;
                myText.verticalAlignment = VerticalAlignmentOptions.Top;
                break;
            case spriteAdjust.imagePos.Left:
                posVect.x += sizeVect.x / 2;
                myText.horizontalAlignment = HorizontalAlignmentOptions.Left;
                myText.verticalAlignment = VerticalAlignmentOptions.Middle;
                break;
            case spriteAdjust.imagePos.LeftDown:
                posVect.x += sizeVect.x / 2;
                posVect.y += sizeVect.y / 2;
                myText.horizontalAlignment = HorizontalAlignmentOptions.Left;
                myText.verticalAlignment = VerticalAlignmentOptions.Bottom;
                break;
            case spriteAdjust.imagePos.RightUp:
                posVect.x -= sizeVect.x / 2;
                posVect.y -= sizeVect.y / 2;
                myText.horizontalAlignment = HorizontalAlignmentOptions.Right;
                myText.verticalAlignment = VerticalAlignmentOptions.Top;
                break;
            case spriteAdjust.imagePos.Right:
                posVect.x -= sizeVect.x / 2;
                myText.horizontalAlignment = HorizontalAlignmentOptions.Right;
                myText.verticalAlignment = VerticalAlignmentOptions.Middle;
                break;
            case spriteAdjust.imagePos.RightDown:
                posVect.x -= sizeVect.x / 2;
                posVect.y += sizeVect.y / 2;
                myText.horizontalAlignment = HorizontalAlignmentOptions.Right;
                myText.verticalAlignment = VerticalAlignmentOptions.Bottom;
                break;
            case spriteAdjust.imagePos.Down:
                posVect.y += sizeVect.y / 2;
                myText.horizontalAlignment = HorizontalAlignmentOptions.Center;
                myText.verticalAlignment = VerticalAlignmentOptions.Bottom;
                break;
            case spriteAdjust.imagePos.Up:
                posVect.y -= sizeVect.y / 2;
                myText.horizontalAlignment = HorizontalAlignmentOptions.Center;
                myText.verticalAlignment = VerticalAlignmentOptions.Top;
                break;
        }
        myText.transform.position = posVect;
        myTransform.sizeDelta = sizeVect;
        // The scale is reset before lossyScale is read and then inverted, so the RectTransform
        // ends up at unit world scale and sizeDelta is in world units; a zero parent scale leaves
        // the scale at 1.
        myTransform.localScale = Vector3.one;
        relsize = myTransform.lossyScale;
        if(relsize.x!=0 && relsize.y!=0) myTransform.localScale = new Vector3(1 / relsize.x, 1 / relsize.y, 1);
        else myTransform.localScale=Vector3.one;
        // Bottom-left corner and size of the box in world units.
        myRect = new CRect(posVect.x - myTransform.sizeDelta.x / 2, posVect.y - myTransform.sizeDelta.y / 2, myTransform.sizeDelta.x, myTransform.sizeDelta.y);
    }
    public bool IsHebrewChar(char c)
    {
        int code = (int)c;

        // Check if the code is within the Hebrew Unicode block (U+0590 to U+05FF)
        return (code >= 0x0590 && code <= 0x05FF);
    }
    // This function calls the core logic to organize lines and correct the order of characters on each line individually.
    public void UpdateForHebrew(TextMeshPro myText)
    {
        // Word and line ranges come from myText.textInfo, so they describe the text as it was last
        // laid out.
        TMP_TextInfo textInfo = myText.textInfo;
        string myString = myText.text;
        bool IsAllHeb = false;
        bool[] IsHebWord = new bool[textInfo.wordCount];
        int nHebChar = 0;
        // Each buffer starts as a copy of the text plus one trailing space; characters outside any
        // reordered range keep their position.
        string forwrite=myText.text+' ';
        char[] data = forwrite.ToCharArray();  
        char[] interim = forwrite.ToCharArray();        
        char[] result = forwrite.ToCharArray();  

        for(int nWord=0;nWord<textInfo.wordCount;nWord++)
        {   
            TMP_WordInfo wordInfo = textInfo.wordInfo[nWord];
            int firstCharacterIndex = wordInfo.firstCharacterIndex;
            int lastCharacterIndex = wordInfo.lastCharacterIndex;
            int nHebCharWord = 0;

            for (int nChar = firstCharacterIndex; nChar <= lastCharacterIndex; nChar++)
            {
                if (IsHebrewChar(myString[nChar]))
                {
                    nHebChar++;
                    nHebCharWord++;
                }
            }
            // A word counts as Hebrew when more than half its characters are in the Hebrew
            // block; the whole text counts as Hebrew by the same majority over characterCount.
            IsHebWord[nWord] = nHebCharWord > ((lastCharacterIndex - firstCharacterIndex + 1) / 2.0f);
        }
        IsAllHeb = nHebChar > (textInfo.characterCount / 2.0f);
        for (int nWord = 0; nWord < textInfo.wordCount; nWord++)
        {   
            TMP_WordInfo wordInfo = textInfo.wordInfo[nWord];
            int firstCharacterIndex = wordInfo.firstCharacterIndex;
            int lastCharacterIndex = wordInfo.lastCharacterIndex;
            // In mainly Hebrew text, the non-Hebrew words are reversed; in other text, the Hebrew
            // words are. Example: a word spanning 3..5 holding "abc" becomes "cba" in interim.
            if ((!IsAllHeb && IsHebWord[nWord]) || (IsAllHeb && !IsHebWord[nWord])) {
                for (int nchar1 = firstCharacterIndex; nchar1 <= lastCharacterIndex; nchar1++)
                {
                    interim[lastCharacterIndex + firstCharacterIndex - nchar1] = data[nchar1];
                }
            }
            Debug.Log("Word" + nWord.ToString() + "   " + firstCharacterIndex.ToString() + "-" + lastCharacterIndex.ToString() + "  " + GetData(data, firstCharacterIndex, lastCharacterIndex) + " --> " + GetData(interim, firstCharacterIndex, lastCharacterIndex));
        }

        // For mainly Hebrew text each line is then reversed as a whole, which turns the words
        // reversed above back to their order and reverses the rest; other text is copied
        // unchanged.
        for(int nLine=0;nLine<textInfo.lineCount;nLine++)
        {   
            TMP_LineInfo wordInfo = textInfo.lineInfo[nLine];
            int firstCharacterIndex = wordInfo.firstCharacterIndex;
            int lastCharacterIndex = wordInfo.lastCharacterIndex;
            //----- lines
            for(int nchar1=firstCharacterIndex;nchar1<=lastCharacterIndex;nchar1++)
            {
                if(IsAllHeb) result[lastCharacterIndex+firstCharacterIndex-nchar1]=interim[nchar1];
                else result[nchar1]=interim[nchar1];                 
            }
            Debug.Log("Line" + nLine.ToString() + "   " + firstCharacterIndex.ToString() + "-" + lastCharacterIndex.ToString() + "  " + GetData(interim, firstCharacterIndex, lastCharacterIndex) + " -->" + GetData(result, firstCharacterIndex, lastCharacterIndex));
        }
        var lineInfo = textInfo.lineInfo[0];

        var firstCharIndex = lineInfo.firstCharacterIndex;    
        var lastCharIndex = lineInfo.lastCharacterIndex;  
        string theString = new string(result);  
        if(IsAllHeb)
        {
           theString= theString.Substring(firstCharIndex,lastCharIndex+1)+ " " + theString.Substring(lastCharIndex + 1, theString.Length - lastCharIndex-1);
        }

        myText.text = theString;
    }
    /// <summary>
    /// Returns true as soon as one character falls in the Hebrew block.
    /// </summary>
    public bool IsHebrewInText(string text)
    {
        for (int i = 0; i < text.Length; i++)
        {
            if (IsHebrewChar(text[i]))
            {
                return true;
            }
        }
        return false;
    }

    /// <summary>
    /// Copies the inclusive range first..last into a new string.
    /// </summary>
    private string GetData(char[] data,int first, int last)
    {
        char[] result = new char[last - first + 1];
        for (int i = first; i <= last; i++)
        {
            result[i - first] = data[i];
        }
        return new string(result);
    }
    /// <summary>
    /// Debug helper that logs each character's code point and UTF-8 bytes, skipping line breaks; a
    /// surrogate pair is logged once as a single code point.
    /// </summary>
    private void AnalyzeUtf8Bytes(string text)
    {
        Debug.Log("Analyzing UTF-8 byte size for: \"" + text + "\"");

        for (int i = 0; i < text.Length; i++)
        {
            // 1. Get the full Unicode Code Point (handles surrogate pairs safely)
            if(text[i]!='\n' && text[i]!='\r')
            {
                int codePoint = char.ConvertToUtf32(text, i);
                string characterString = char.ConvertFromUtf32(codePoint);

                // Skip the next index if the character was a surrogate pair
                if (char.IsSurrogatePair(text, i))
                {
                    i++;
                }

                // 2. Convert the character string to a UTF-8 byte array
                byte[] utf8Bytes = System.Text.Encoding.UTF8.GetBytes(characterString);

                // 3. Convert the raw bytes to a hex string for easy viewing
                string hexString = System.BitConverter.ToString(utf8Bytes);

                // Print the results
                Debug.Log(string.Format("Char: '{0}' | CodePoint: U+{1:X} | Bytes: {2} | Hex: {3}",
                    characterString,
                    codePoint, 
                    utf8Bytes.Length,
                    hexString));
            }  
        }
    }
}
