/*
 * Recolours the sprite and/or RTL 3D text found on this object or its children from the shared
 * palette CS1.myWC.myColorList, using CS1.myWC.colVersion as the palette index. Start caches the
 * components each role flag needs. Update polls the version every frame and applies colors only
 * when it has changed. The role flags are independent, so if several sprite roles are set, the
 * last matching block in Update decides the sprite color.
 */
using RTLTMPro;
using TMPro;
using UnityEngine;

public class ColorControl : MonoBehaviour
{

    /// <summary>
    /// Starts at -1 so that the first Update applies the palette, provided colVersion is not itself
    /// -1.
    /// </summary>
    private int oldColVersion = -1;
    public bool        IsButton;
    public bool        IsBackGround;
    public bool        IsTitle;
    public bool        IsSlider;
    public bool        IsSliderFrame;
    public bool        IsColPodium;
    public bool        IsColParagraph;
    public bool        IsColCameraWheel;
    public SpriteRenderer mySprite;

    public RTLTextMeshPro3D myRtlText;
    // Start is called before the first frame update
    void Start()
    {
        if (IsButton)
        {
            // Buttons use both a sprite fill and a text label; GetComponentInChildren checks this
            // object itself before its children.
            mySprite = GetComponentInChildren<SpriteRenderer>();
            myRtlText = GetComponentInChildren<RTLTextMeshPro3D>();
        }
        if (IsBackGround || IsSlider || IsSliderFrame||IsColCameraWheel || IsColPodium || IsColParagraph)
        {
            mySprite = GetComponentInChildren<SpriteRenderer>();
        }
        if (IsTitle)
        {
            myRtlText = GetComponentInChildren<RTLTextMeshPro3D>();
        }
    }

    // Update is called once per frame
    void Update()
    {
        if (CS1.myWC.colVersion != oldColVersion)
        {
            // Stored before the range check, so an index past the end of the palette is skipped
            // once and is not retried until colVersion changes again.
            oldColVersion = CS1.myWC.colVersion;
            if (CS1.myWC.colVersion >= CS1.myWC.myColorList.Length)
            {
                return;
            }
            if (IsButton)
            {
                mySprite.color = CS1.myWC.myColorList[oldColVersion].ColButton;
                myRtlText.color = CS1.myWC.myColorList[oldColVersion].ColButtonText;
            }

            if (IsBackGround)
            {
                mySprite.color = CS1.myWC.myColorList[oldColVersion].ColBackGround;
            }

            if (IsSlider)
            {
                mySprite.color = CS1.myWC.myColorList[oldColVersion].ColTimer;
            }

            if (IsSliderFrame)
            {
                // The slider frame reuses the title text color rather than having a color of its
                // own.
                mySprite.color = CS1.myWC.myColorList[oldColVersion].ColTitleText;
            }

            if (IsTitle)
            {
                myRtlText.color = CS1.myWC.myColorList[oldColVersion].ColTitleText;
            }
            if (IsColCameraWheel)
            {
                mySprite.color = CS1.myWC.myColorList[oldColVersion].ColCameraWheel;
            }
            if (IsColPodium)
            {
                mySprite.color = CS1.myWC.myColorList[oldColVersion].ColPodium;
            }
            if (IsColParagraph)
            {
                mySprite.color = CS1.myWC.myColorList[oldColVersion].ColParagraph;
            }
        }
    }
}
