/*
 * Binds a TMP input field to one player's name in CS1.myWC.myPlayersDef, with theParam choosing
 * which player. UpdatePosAndSize places the field on screen from fractional margin and size values
 * and refills it from GetVar. UpdateInput writes the typed text back through SetVar and then saves
 * the configuration. Start and Update relayout the field at startup, when DoAdjust is set, and on
 * frames where CS1.myS1.DoRedrawAll is raised.
 */
using UnityEngine;
using TMPro;
using UnityEngine.Events;

public class InputRTLController : MonoBehaviour
{
    /// <summary>
    /// One-shot request: Update clears it and relays out the field once.
    /// </summary>
    public bool DoAdjust;
    public rtlTextAdjust myText;
    public string refDico;
    public TMP_InputField myInput;
    public RectTransform myInputRect;
    public Vector2 myMargin = new Vector2(0.5f, 0.5f);
    public Vector2 mySize = new Vector2(0.5f, 0.5f);
    public myVar theParam;
    
    /// <summary>
    /// Copied into myText.GroupSize in Start, before the first layout.
    /// </summary>
    public int allGroupSize = -1;

    // Start is called before the first frame update
    void Start()
    {
        myText.GroupSize = allGroupSize;
        CS1.myWC.Start();
        UpdatePosAndSize();
    }

    // Update is called once per frame
    void Update()
    {
        if (DoAdjust || CS1.myS1.DoRedrawAll)
        {
            DoAdjust = false;
            UpdatePosAndSize();
        }
    }
    public void UpdateInput()
    {
        // The name is stored in the player slot first so that SaveConf persists the new value.
        SetVar(myInput.text);
        CS1.myWC.SaveConf();
    }
    public void UpdatePosAndSize()
    {
        myText.SetTextPos();
        CRect arect = new CRect();
        arect.Set(myText.myRect);
        // The field's local position is measured from the screen centre, so a 0..1 fraction
        // becomes an offset from that centre. Example: on a 1000-pixel-wide screen, myMargin.x 0.5
        // gives x = 0 and 0.75 gives (1.5 - 1) * 500 = 250. The y term is negated so that a larger
        // margin moves the field down.
        Vector2 halfScreenSize = new Vector2(CS1.myLD.ScreenSize.x / 2, CS1.myLD.ScreenSize.y / 2);
        Vector2 posVect = new Vector2((myMargin.x * 2 - 1) * halfScreenSize.x, -(myText.myMargin.y * 2 - 1) * halfScreenSize.y);
        // Size is a fraction of the full screen: mySize.x 0.5 on a 1000-pixel-wide screen gives a
        // width of 500.
        Vector2 sizeVect = new Vector2(mySize.x * halfScreenSize.x * 2, mySize.y * halfScreenSize.y * 2);
        myInputRect.localPosition = posVect;
        myInputRect.sizeDelta = sizeVect;
        // Refilled on every relayout, so the field shows the stored name again after a redraw.
        myInput.text = GetVar();
    }
    public string GetVar()
    {
        // Player1..Player6 map to slots 0..5; Null or any other value yields an empty string.
        switch(theParam)
        {
            case myVar.Player1:      
                return CS1.myWC.myPlayersDef[0].name;
            case myVar.Player2:      
                return CS1.myWC.myPlayersDef[1].name;
            case myVar.Player3:      
                return CS1.myWC.myPlayersDef[2].name;
            case myVar.Player4:      
                return CS1.myWC.myPlayersDef[3].name;
            case myVar.Player5:      
                return CS1.myWC.myPlayersDef[4].name;
            case myVar.Player6:     
                return CS1.myWC.myPlayersDef[5].name;           
                
            default:       
                return "";
        }
    }
    public void SetVar(string varData)
    {
        // With Null no name changes, but ResetDisplay below still runs.
        switch(theParam)
        {            
            case myVar.Player1:
                CS1.myWC.myPlayersDef[0].name=varData;
                break;
            case myVar.Player2:
                CS1.myWC.myPlayersDef[1].name=varData;
                break;
            case myVar.Player3:
                CS1.myWC.myPlayersDef[2].name=varData;
                break;
            case myVar.Player4:
                CS1.myWC.myPlayersDef[3].name=varData;
                break;
            case myVar.Player5:
                CS1.myWC.myPlayersDef[4].name=varData;
                break;
            case myVar.Player6:
                CS1.myWC.myPlayersDef[5].name=varData;
                break;
        }
        CS1.myWC.myOptionController.ResetDisplay();
    }

    /// <summary>
    /// Null is the first member, so a zero or default value selects no player.
    /// </summary>
    public enum myVar
    {
        Null,
        Player1,
        Player2,
        Player3,
        Player4,
        Player5,
        Player6
    }
}
