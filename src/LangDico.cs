/*
 * Loads a tab-separated translation table from the resource "LangueDico" and answers key lookups
 * for the current language CS1.myWC.theLang. Each frame it watches for screen-size and language
 * changes and drives a staged redraw through three flags on CS1.myS1: DoRedrawAll2 is promoted to
 * DoRedrawAll1, DoRedrawAll1 to DoRedrawAll, and DoRedrawAll is cleared at the start of the next
 * Update. While DoRedrawAll is raised, the shared per-group font sizes are reset so that text
 * components can lower them again. It also computes a capped screen size and its world-space
 * extent, and holds tools that read other text resources and write reports under
 * persistentDataPath.
 */
using UnityEngine;
using System.IO;
using System.Text;

public class LangDico : MonoBehaviour
{

    private string[] wordlines;
    /// <summary>
    /// Row i holds the key in column 0 and one translation per language in columns 1..numberLangs;
    /// only the first numberExpressions rows are filled.
    /// </summary>
    private string[,] langDico;
    private string[] firstline;
    /// <summary>
    /// The header's column count minus the key column.
    /// </summary>
    public int numberLangs;
    private int numberExpressions;
    public int oldLang = -1;
    public DropDownControlNew langDD;
    /// <summary>
    /// Holds one shared font size per group index; 10000 means no component of that group has
    /// reported a size yet.
    /// </summary>
    public float[] textGroupSize	= new float[20];

    /// <summary>
    /// A ratio above 1 caps the usable area to that proportion; a value of 1 or below leaves that
    /// axis uncapped.
    /// </summary>
    public float ScreenRatioHoriz=1;
    public float ScreenRatioVertic=1;
    public int nHebWords;
    /// <summary>
    /// Start is public and can be called directly, so this flag keeps the table from being parsed
    /// twice.
    /// </summary>
    public bool IsStarted;

    //------------------------ class -----------------
    public class myHeb
    {
        public string mot;
        public string lemme;
        public string POS1;
        public string POS2;
        public string Level;
        public string Feat1;
        public string Feat2;
        public string chem;
    }
    //------------------------------------------------
    public Vector2 lastScreenSize;
    /// <summary>
    /// Usable screen size in pixels after SetScreenRatio applies the caps.
    /// </summary>
    public Vector2 ScreenSize;
    /// <summary>
    /// World-space point at the top-right corner of the centred usable area.
    /// </summary>
    public Vector3 RealScreenSize;
    

    int pelsato;
    myHeb[] result;
    private StreamWriter writer;
    public void Start()
    {        
        if(!IsStarted)
        {
            int i,j;
            IsStarted=true;
            TextAsset textAsset = Resources.Load<TextAsset>("LangueDico");
            if (textAsset)
            {
                wordlines = textAsset.text.Split('\n');
                firstline = wordlines[0].Split('\t');
                // The header line fixes the column count; its first cell belongs to the key
                // column.
                numberLangs = firstline.Length - 1;
                // Sized for every line, but rejected lines leave trailing rows empty.
                langDico = new string[wordlines.Length, numberLangs + 1];
                numberExpressions = 0;
                for (i = 1; i < wordlines.Length; i++)
                {
                    var theline = wordlines[i].Split('\t');
                    // A line whose column count differs from the header, such as a blank last
                    // line, is logged and skipped and does not advance numberExpressions.
                    if (theline.Length == firstline.Length)
                    {
                        for (j = 0; j <= numberLangs; j++)
                        {
                            // In translations '$' marks a line break and stray carriage returns
                            // are removed; the key column is stored as written.
                            string thedata = theline[j].Replace('$', '\n');
                            thedata = thedata.Replace("\r", "");
                            if (j > 0)
                            {
                                langDico[numberExpressions, j] = thedata;
                            }
                            else
                            {
                                langDico[numberExpressions, j] = theline[j];
                            }
                        }
                        numberExpressions++;
                    }
                    else
                    {
                        Debug.Log("Error line " + i.ToString() + ": theline=" + theline.Length.ToString() + "  firstline= " + firstline.Length.ToString());
                    }
                }
            }
            // Runs even when the resource is missing; numberExpressions then stays 0 and every
            // lookup returns "BADDATA".
            SetScreenRatio();
        }
        
    }
    void Update()
    {
        Vector2 currentScreenSize = new Vector2(Screen.width, Screen.height);
        if (currentScreenSize != lastScreenSize)
        {
            lastScreenSize = currentScreenSize;
            SetScreenRatio();
            CS1.myS1.DoRedrawAll1 = true;
        }
        // A raised DoRedrawAll lasts until the next call here clears it, so other components see
        // it for about one frame whatever their script order.
        if (CS1.myS1.DoRedrawAll ) CS1.myS1.DoRedrawAll=false;
        if (CS1.myWC.theLang != oldLang)
        {
            oldLang = CS1.myWC.theLang;
            // A language change enters one stage earlier than a resize: DoRedrawAll2 becomes
            // DoRedrawAll1 below in this same call, and DoRedrawAll is raised only on the next
            // Update.
            CS1.myS1.DoRedrawAll2 = true;
        }
        // Stage 1 is checked before stage 2, so a flag promoted from stage 2 waits for the next
        // call before it becomes DoRedrawAll. A resize, which sets DoRedrawAll1 above, reaches
        // DoRedrawAll in this same call.
        if (CS1.myS1.DoRedrawAll1)
        {
            CS1.myS1.DoRedrawAll1 = false;
            CS1.myS1.DoRedrawAll = true;
        }
        // Resetting every group to 10000 lets text components recompute each group's minimum from
        // scratch during this redraw.
        if (CS1.myS1.DoRedrawAll) InitTextGroupSize();
        if (CS1.myS1.DoRedrawAll2)
        {
            CS1.myS1.DoRedrawAll2 = false;
            CS1.myS1.DoRedrawAll1 = true;
        }
    }
    /// <summary>
    /// Debug string of the three flags followed by millisecond, frame and time stamps.
    /// </summary>
    public string CheckDoRedrawAll()
    {
        return "   All:" + CS1.myS1.DoRedrawAll.ToString() + "   All1:" + CS1.myS1.DoRedrawAll1.ToString() + "   All2:" + CS1.myS1.DoRedrawAll2.ToString() + "   " + System.DateTime.Now.Millisecond.ToString()+ "   "+Time.frameCount.ToString()+ "   "+Time.time.ToString();
    }
    private void LateUpdate()
    {
        
        
    }
    /// <summary>
    /// With false, the next Update of this component raises DoRedrawAll; with true, the request
    /// goes through DoRedrawAll2 and takes one more Update.
    /// </summary>
    public void StartUpdate(bool wait2Frames=false)
    {
        if(wait2Frames) CS1.myS1.DoRedrawAll2=true;
        else CS1.myS1.DoRedrawAll1 = true;

    }

    /// <summary>
    /// Example: on a 1000x800 screen with ScreenRatioHoriz 1.2, 1.2 * 1000 = 1200 &gt; 800, so the
    /// width becomes 800 / 1.2 ≈ 667. The vertical cap trims the height the same way.
    /// </summary>
    public void SetScreenRatio()
    {
        ScreenSize = new Vector2(Screen.width, Screen.height);
        if (ScreenRatioHoriz > 1 && ScreenRatioHoriz*ScreenSize.x > ScreenSize.y)
        {
            ScreenSize.x = ScreenSize.y / ScreenRatioHoriz;
        }
        if (ScreenRatioVertic > 1 && ScreenRatioVertic*ScreenSize.y > ScreenSize.x)
        {
            ScreenSize.y = ScreenSize.x / ScreenRatioVertic;
        }
        // The usable area is centred, so its right and top edges lie at (full + usable) / 2
        // pixels; z is the negated camera z, which sets the depth passed to ScreenToWorldPoint.
        Vector3 worldsize = new Vector3((Screen.width+ScreenSize.x) / 2, (Screen.height+ScreenSize.y) / 2, -Camera.main.transform.position.z);
        RealScreenSize = Camera.main.ScreenToWorldPoint(worldsize);
    }
    /// <summary>
    /// Linear search in which the first matching key wins; column theLang + 1 is returned, so
    /// language 0 is the first translation column.
    /// </summary>
    public string GetLangDico(string myData)
    {
        for(int i=0;i<numberExpressions;i++)
        {
            if(myData==langDico[i,0])
            {
                return langDico[i,CS1.myWC.theLang + 1];
            }
        }
        return "BADDATA";
    }
    public void InitTextGroupSize()
    {
        for (int i = 0; i < textGroupSize.Length; i++) textGroupSize[i] = 10000;
    }
    /// <summary>
    /// Reads the tab-separated "nouveau1" resource. A row with "text" in its third column sets the
    /// current word, and the qualifying rows after it become myHeb records for that word; the
    /// records are then written to Nouveau2.txt under persistentDataPath.
    /// </summary>
    private void SetHebreu()
    {
        TextAsset textAsset ;
        textAsset= Resources.Load<TextAsset>("nouveau1");
        if (textAsset)
        {
            char sep='\t';
            string thelemme="";
            string[] lignes = textAsset.text.Split('\n');
            result = new myHeb[lignes.Length];
            result[0] = new LangDico.myHeb();
            nHebWords = 0;
            for(int i=1;i< lignes.Length;i++)
            {
                string[] mydata = lignes[i].Replace("\r", "").Split('\t');
                // Rows with fewer than 10 columns are ignored.
                if(mydata.Length>=10)
                {
                    if(mydata[2] == "text")
                    {
                        thelemme= mydata[4];                        
                    }
                    else
                    {
                        // Skips rows with an empty second column or "_" in the fourth. Records are
                        // packed from index 0, so the first record overwrites the result[0]
                        // created above.
                        if (mydata[1] != "" && mydata[3]!="_")
                        {
                            result[nHebWords] = new LangDico.myHeb();
                            result[nHebWords].mot = thelemme;
                            result[nHebWords].lemme = mydata[2];
                            result[nHebWords].POS1 = mydata[4];
                            result[nHebWords].POS2 = mydata[5];
                            result[nHebWords].Level = mydata[7];
                            result[nHebWords].Feat1 = mydata[3];
                            result[nHebWords].Feat2 = mydata[6];
                            result[nHebWords].chem = "";
                            nHebWords++;
                        }
                    }
                    
                }
            }
            for(int i=0;i<nHebWords;i++)
            {
                if(result[i]==null)
                {
                    result[i]=null;
                }
                // For a VERB record whose word starts with character code 1513, the rest of the
                // word is looked up among the records and the matching index is stored in chem.
                if(result[i].POS1=="VERB" && result[i].mot.Length>0 && result[i].mot[0]==1513)
                {
                    int theline= GetLineWordHeb(result[i].mot.Substring(1));
                    if(theline>-1)
                    {
                        result[i].chem=theline.ToString();
                    }
                }
            }
            // Overwrites any existing Nouveau2.txt.
            StreamWriter writer = new StreamWriter(Application.persistentDataPath + "/Nouveau2.txt");
            if (writer != null)
            {
                writer.WriteLine("Level" + sep.ToString() + "mot" +sep.ToString() + "lemme" + sep.ToString() + "POS1" + sep.ToString() + "POS2" +sep.ToString() + "Feat1" + sep.ToString() + "Feat2" + sep.ToString() + "chem");
                for (int i = 0; i < nHebWords; i++)
                {
                    writer.WriteLine(result[i].Level + sep.ToString() + result[i].mot + sep.ToString() + result[i].lemme + sep.ToString() + result[i].POS1 + sep.ToString()  + result[i].POS2 + sep.ToString()  + result[i].Feat1 + sep.ToString() + result[i].Feat2 + sep.ToString() + result[i].chem);
                }
                writer.Close();
            }
        }
    }
    /// <summary>
    /// Returns the first record index whose mot equals theWord, or -1 if none does.
    /// </summary>
    private int GetLineWordHeb(string theWord)
    {
        for(int i=0;i<nHebWords;i++)
        {
            if(theWord==result[i].mot) return i;
        }
        return -1;
    }

    /// <summary>
    /// Writes to the writer opened by InitAnalyzeUtf8Bytes, so that method must run first, and
    /// CloseAnalyzeUtf8Bytes must run afterwards to flush the file. Line breaks produce no output.
    /// </summary>
    private void AnalyzeUtf8Bytes(int index,string text)
    {
        for (int i = 0; i < text.Length; i++)
        {
            // 1. Get the full Unicode Code Point (handles surrogate pairs safely)
            if(text[i]!='\n' && text[i]!='\r')
            {
                // A surrogate pair is read as one code point here; the i++ below then skips its
                // second half.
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
                writer.WriteLine(string.Format("Char: '{0}' | CodePoint: U+{1:X} | Bytes: {2} | Hex: {3}",
                    characterString,
                    codePoint, 
                    utf8Bytes.Length,
                    hexString));
            }  
        }
    }
    public void InitAnalyzeUtf8Bytes()
    {
        string thefile=Application.persistentDataPath + "/AnalyzeUtf8Bytes-LangDico.txt";
        // Overwrites the file; the true argument makes the encoding write a byte-order mark.
        writer = new StreamWriter(thefile, false, new UTF8Encoding(true)); 
    }
    
    public void CloseAnalyzeUtf8Bytes()
    {
        writer.Close();        
    }
    /// <summary>
    /// Opens a fixed web page through Application.OpenURL.
    /// </summary>
    public void OpenPelsatoSite()
    {
        Application.OpenURL("https://games.example/index.html");
    }
    public void OpenPPSite()
    {
        Application.OpenURL("https://games.example/PasswordPrivacyPolicy.php");
    }
}
