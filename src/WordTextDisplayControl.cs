/*
 * Fades out the current word on a 3D RTL text, then types the new word one character at a time.
 * SetWord captures the text, colour and source string and starts the fade. Update lowers alpha
 * until the fade ends, then clears the text and reveals characters timeNextCar / nCars apart, e.g.
 * 0.1 s each for five characters at 0.5.
 */
using UnityEngine;
using RTLTMPro;

public class WordTextDisplayControl : MonoBehaviour
{
    public float timeNextCar = 0.5f;
    public float timeDissolveText = 0.5f;
    int nCars;
    int theCar;
    public float curNextCar;
    public float curDissolveText;
    Color curColor;
    string theData;
    string theDico;
    public RTLTextMeshPro3D theRTL;
    public rtlTextAdjust theRTLAdjust;


    // Start is called before the first frame update
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {
        // Alpha is the fraction of the fade left, e.g. 0.5 halfway; at zero the text is emptied
        // and its full colour restored.
        if (curDissolveText > 0f)
        {
            curDissolveText = curDissolveText - Time.deltaTime;
            theRTL.color = new Color(curColor.r, curColor.g, curColor.b, curDissolveText / timeDissolveText);
            if (curDissolveText <= 0f)
            {
                curNextCar = timeNextCar / nCars;
                theRTL.text = "";
                theCar = 0;
                theRTL.color = curColor;
            }
        }
        if (theCar < nCars)
        {
            curNextCar = curNextCar - Time.deltaTime;
            if (curNextCar <= 0f)
            {
                theCar++;
                // The shown prefix grows by one character per step; after the last one, theDico
                // records the finished source.
                theRTL.text = theData.Substring(0, theCar);
                if (theCar < nCars)
                {
                    curNextCar = timeNextCar / nCars;
                }
                else
                {
                    theDico = theRTLAdjust.TextDico;
                }
            }
        }
    }

    public void SetWord()
    {
        curDissolveText = timeDissolveText;
        curNextCar = 0f;
        theData = theRTL.text;
        curColor = theRTL.color;
        theDico = theRTLAdjust.TextDico;
        // A TextDico starting with '$' is a key looked up in the language dictionary; anything
        // else is shown as written.
        if ((theRTLAdjust.TextDico.Length > 0) && (theRTLAdjust.TextDico[0] == '$'))
        {
            theData = CS1.myLD.GetLangDico(theRTLAdjust.TextDico);

        }
        else
        {
            theData = theRTLAdjust.TextDico;

        }
        nCars = theData.Length;
        // Nothing is typed until the fade has cleared the old text.
        theCar = nCars;
    }
}
