/*
 * Relabels child UI when the language changes. Each frame, Update compares myWC.theLang to the
 * last value seen. On a change it sets the child label to the entry for TMP and rebuilds
 * myDropDownControl.valuesDico from the numbered entries TMP1, TMP2 and onward.
 */
using UnityEngine;
using TMPro;

public class TranslatorController : MonoBehaviour
{
    private TextMeshProUGUI myFirstTMP;
    private TMP_Dropdown myFirstDD;

    public string TMPFr;
    public string TMPEn;

    public string TMP;

    public string[] DDFr;
    public string[] DDEn;

    public string[] DD;

    /// <summary>
    /// -1 matches no language value, so the texts are filled on the first Update.
    /// </summary>
    private int oldLang = -1;

    public WindowsController myWC;

    public DropDownControlNew myDropDownControl;

    void Start()
    {
        myFirstTMP = GetComponentInChildren<TextMeshProUGUI>();
        myFirstDD = GetComponentInChildren<TMP_Dropdown>();
        myDropDownControl = GetComponentInChildren<DropDownControlNew>();
        myWC = GameObject.Find("Canvas UI").GetComponent<WindowsController>();
    }

    void Update()
    {
        if (myWC.theLang != oldLang)
        {
            oldLang = myWC.theLang;
            if (myFirstTMP != null)
            {
                myFirstTMP.text = CS1.myLD.GetLangDico(TMP);
            }
            
            if (myFirstDD != null)
            {
                bool stop = false;
                string[] strings = new string[100];
                int c=1;
                // The lookup stops at the first key that returns BADDATA: if TMP1 to TMP3 exist
                // and TMP4 gives BADDATA, c reaches 4, drops back to 3, and valuesDico gets three
                // entries.
                while (!stop)
                {
                    strings[c-1] = CS1.myLD.GetLangDico(TMP+c.ToString());
                    if (strings[c-1] == "BADDATA")
                    {
                        stop = true; 
                        c--;
                    }
                    else
                    {
                        c++;
                    }
                }
                myDropDownControl.valuesDico = new string[c];
                for(int i=0;i<c;i++)
                {
                    myDropDownControl.valuesDico[i] = strings[i];
                }
            }
        }
    }
}
