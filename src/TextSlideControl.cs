/*
 * Scrolls a text block vertically by drag or mouse wheel. Start passes refDico and allGroupSize to
 * the rtlTextAdjust. A press records the pointer's start y and the current offset, a held drag
 * moves curOffset by the pointer's travel, and the wheel adds to it. Either way the offset is
 * clamped and written into myText.myMargin before SetTextPos.
 */
using UnityEngine;
using RTLTMPro;
using TMPro;

public class TextSlideControl : MonoBehaviour
{
    public string refDico;
    public rtlTextAdjust myText;
    public RTLTextMeshPro3D myTMP;

    public bool IsFirst=false;
    public float startPos;
    public float oldOffset;

    public float size;
    public int nbcar;
    public float firstcar;
    public float lastcar;
    public float fullsize;
    public float factor;
    public float offsetmin;
    public float deltaPos;
    
    void Start()
    {
        myText.TextDico = refDico;
        myText.GroupSize = allGroupSize;
        curOffset = 0.0f;
        oldOffset = 0f;
    }

    void Update()
    {
        CS1.myIC.UpdateInput();

        float scroll = Input.GetAxis("Mouse ScrollWheel");

        if (CS1.myIC.isDown)
        {
            startPos = CS1.myIC.mousePosObj.y;
            oldOffset = curOffset;
        }
        else if (CS1.myIC.isPressed)
        {
            size = (myText.myRect.bottom - myText.myRect.top);
            nbcar = myTMP.textInfo.characterCount;
            firstcar = myTMP.textInfo.characterInfo[0].bottomLeft.y;
            if (nbcar == 0) {return;}
            lastcar = myTMP.textInfo.characterInfo[nbcar-1].bottomLeft.y;
            fullsize = lastcar-firstcar;

            Vector3 MaxPos = Camera.main.ScreenToWorldPoint(new Vector3(Screen.width, Screen.height, -Camera.main.transform.position.z));
            // factor turns world travel into offset units: if the screen's top edge is at world y
            // 5, factor is 0.1, so a drag of 2 units changes the offset by 0.2.
            factor = 1/(MaxPos.y)/2;
            // offsetmin is set only during a drag, so wheel scrolling clamps against the value
            // from the last drag, which is 0 before any drag.
            offsetmin = (fullsize+size)*factor;
            deltaPos = CS1.myIC.mousePosObj.y - startPos;
            curOffset = oldOffset - deltaPos*factor;
            if (curOffset > 0f) {curOffset = 0f;}
            if (curOffset < offsetmin) {curOffset = offsetmin;}

            myText.myMargin = new Vector3(0.05f, curOffset+0.13f, 0f);
            myText.SetTextPos();
        }
        else if (scroll != 0)
        {
            // A wheel step of 0.1 with factorScroll 1 moves the offset by 1.
            curOffset += ((scroll)/0.1f * factorScroll);

            if (curOffset > 0f) {curOffset = 0f;}
            if (curOffset < offsetmin) {curOffset = offsetmin;}

            myText.myMargin = new Vector3(0.05f, curOffset+0.13f, 0f);
            myText.SetTextPos();
        }
    }

    public int allGroupSize = -1;
    public float curOffset = 0.1f;
    public float factorScroll = 1f;
}
