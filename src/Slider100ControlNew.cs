/*
 * Ties a horizontal slider to the setting chosen by theParam: sound volume, the question time or
 * dicoFrequency. While the slider is dragged, Update turns the pointer position into factor 0..1.
 * SetValue maps factor through the chosen curve to value, and OnSetButton writes value to the
 * setting, saves the configuration and refreshes the label. At start OnInitButton works the other
 * way, reading the setting and recovering factor with SetFactor so the cursor matches. With
 * theParam Null, no setting is read or written.
 */
using UnityEngine;


public class Slider100ControlNew : MonoBehaviour
{
    public textAdjust myText;
    public meshAdjustNew myCursor;
    public meshAdjustNew myBar;
    public rtlTextAdjust myRtlText;
    public rtlTextAdjust myRtlTextExt;
    public rtlTextAdjust myRtlLimits;
    public bool IsNoInput;
    public int allGroupSize = -1;
    public float myCurveFactor = 1f;

    public enum mySliderParam { Null, Sound, TimeLast, Frequency };
    public mySliderParam theParam;
    public enum curveType { Linear, Exp, Log, Square, Cube, Power4, Integer };
    public curveType myCurveType;
    public float factor;
    public float value;
    public float sliderOffset;
    // Start is called before the first frame update
    void Start()
    {
        // GroupSize is set before OnInitButton so the first label uses it.
        myRtlText.GroupSize = allGroupSize;
        myRtlTextExt.GroupSize = allGroupSize;
        myRtlLimits.GroupSize = allGroupSize;
        OnInitButton();
    }

    // Update is called once per frame
    void Update()
    {
        CRect myPos = new CRect();
        myPos.Set(myRtlLimits.myRect);
        CRect mybarPos = new CRect();
        mybarPos.Set(myBar.myRect);
        CS1.myIC.UpdateInput();

        // Reacts only while the option input is pressed, IsNoInput is false and the pointer is
        // inside the myRtlLimits rectangle.
        if ((CS1.myIC.isPressedOption) && !IsNoInput && myPos.PtInRect(CS1.myIC.mousePointObj))
        {


            // Pointer position as a fraction of the bar: bar left 2, width 4 and pointer x 3 give
            // 0.25. The clamp holds pointers beyond the bar's ends at 0 or 1.
            factor = (CS1.myIC.mousePointObj.x - mybarPos.left) / mybarPos.Width();
            if (factor < 0f) factor = 0f;
            if (factor > 1f) factor = 1f;
            myCursor.myMargin.x = factor;
            myCursor.ComputeAdjust();

            OnSetButton();
            myRtlTextExt.SetTextPos();
            CS1.myLD.StartUpdate(false);
        }
     }

    public void OnSetButton()
    {

        SetValue();
        switch (theParam)
        {
            case mySliderParam.Sound:
                // A value of 0 also sets PrefMusStop; AudioListener.volume takes 0 to 1, so a
                // value of 50 gives half volume.
                CS1.myWC.PrefMusStop = ((value == 0f) ? true : false);
                CS1.myWC.PrefMusVol1 = value;
                CS1.myWC.PrefMusVol2 = value ;
                CS1.myWC.SaveConf();
                AudioListener.volume = value / 100f;
                break;
            case mySliderParam.TimeLast:
                CS1.myWC.myQuestions.curTime = value;
                CS1.myWC.SaveConf();
                break;
            case mySliderParam.Frequency:
                CS1.myWC.dicoFrequency = value;
                CS1.myDW.OnChangeFrequency();
                CS1.myWC.SaveConf();
                break;
        }
        myRtlTextExt.TextDico = GetValueFormatted();

    }

    /// <summary>
    /// Runs from Start: reads the stored setting, inverts the curve with SetFactor and places the
    /// cursor at factor plus sliderOffset.
    /// </summary>
    public void OnInitButton()
    {
        switch (theParam)
        {
            case mySliderParam.Sound:
                value = CS1.myWC.PrefMusVol1;
                break;
            case mySliderParam.TimeLast:
                value = CS1.myWC.myQuestions.curTime;
                break;
            case mySliderParam.Frequency:
                value = CS1.myWC.dicoFrequency;
                CS1.myDW.DoDisplay();
                break;
        }
        SetFactor();
        myRtlTextExt.TextDico = GetValueFormatted();
        myRtlTextExt.SetTextPos();
        myCursor.myMargin.x = factor + sliderOffset;
        myCursor.ComputeAdjust();
        CS1.myLD.StartUpdate(false);

    }
    
    public void SetValue()
    {
        // Integer computes the same as Linear and is rounded only in GetValueFormatted; Exp runs
        // from myCurveFactor at factor 0 to about 2.718 times it at 1.
        switch (myCurveType)
        {
            case curveType.Linear:
                value = factor * myCurveFactor;
                break;
            case curveType.Square:
                value = factor * factor * myCurveFactor;
                break;
            case curveType.Cube:
                value = factor * factor * factor * myCurveFactor;
                break;
            case curveType.Power4:
                value = factor * factor * factor * factor * myCurveFactor;
                break;
            case curveType.Integer:
                value = factor * myCurveFactor;
                break;
            case curveType.Log:
                // The left end is held at 0.01, where SetFactor snaps, since Log of 0 is negative
                // infinity.
                value = Mathf.Log(Mathf.Max(factor, 0.01f)) * myCurveFactor;
                break;
            case curveType.Exp:
                value = Mathf.Exp(factor) * myCurveFactor;
                break;

        }
    }
    public void SetFactor()
    {
        // Inverse of SetValue, so Square with value 25 and myCurveFactor 100 gives sqrt(0.25) =
        // 0.5.
        switch (myCurveType)
        {
            case curveType.Linear:
                factor = value / myCurveFactor;
                break;
            case curveType.Square:
                factor = Mathf.Sqrt(value / myCurveFactor);
                break;
            case curveType.Cube:
                factor = Mathf.Pow(value / myCurveFactor, 1f / 3f);
                break;
            case curveType.Power4:
                factor = Mathf.Pow(value / myCurveFactor, 1f / 4f);
                break;
            case curveType.Integer:
                factor = value / myCurveFactor;
                break;
            case curveType.Log:
                factor = Mathf.Exp(value / myCurveFactor);
                break;
            case curveType.Exp:
                factor = Mathf.Log(value / myCurveFactor);
                break;
        }
        // Results within 0.01 of either end snap to 0 or 1, so the cursor can rest exactly at the
        // ends.
        if (factor < 0.01f)
        {
            factor = 0f;
        }
        else
        if (factor > 0.99f) factor = 1f;
    }

    private string GetValueFormatted()
    {
        // Sound at or below 0.01 shows X. Other values get fewer decimals as they grow: 3.14159
        // shows 3.14, 42.5 shows 42.5 and 150.3 shows 150.
        if ((value <= 0.01f) && (theParam == mySliderParam.Sound))
        {
            return "X";
        }
        else
        if (myCurveType == curveType.Integer)
        {
            return (value).ToString("F0");
        }
        else
            if (value < 10) return value.ToString("F2");
        else
        if (value < 100) return value.ToString("F1");
        else
            return value.ToString("F0");
    }
}
