/*
 * Fits a mesh into a target region and places it by an anchor, then uses the fitted rectangle as a
 * click target. The region comes from one of three sources. For a FullScreen parent it is
 * CS1.myLD.RealScreenSize, or the region of the nearest mainAdjust. Otherwise it is the rectangle
 * of a parent meshAdjustNew or rtlTextAdjust, which is recomputed first, so nested layouts resolve
 * from the outermost one inward. Local bounds are measured once and cached until IsBoundComputed
 * is cleared. Update lays out again while CS1.myS1.DoRedrawAll is set or on the first frame, then
 * invokes myEvent when the matching CS1.myIC release flag is up inside myRect.
 */
using RTLTMPro;
using UnityEngine;
using UnityEngine.Events;

[System.Serializable]
public class meshAdjustNew : MonoBehaviour
{
    /// <summary>
    /// When true, every RTLTextMeshPro3D child found in Start gets the dictionary text for TextDico
    /// before each relayout.
    /// </summary>
    public bool IsMultiText = false;

    public spriteAdjust.imagePos theMeshPos;
    public spriteAdjust.imageParent theParent = spriteAdjust.imageParent.FullScreen;
    public Vector2 myMargin = new Vector2(0.05f, 0.05f);
    public Vector2 mySize = new Vector2(0.5f, 0.5f);
    public string TextFr, TextEn, TextDico;

    // Start is called before the first frame update
    void Start()
    {
        // Forces one layout on the first Update even when DoRedrawAll is off.
        FirstRedrawAllDone = false;
        // Collected once; text children added later are not refreshed.
        myRtlTextMulti = this.GetComponentsInChildren<RTLTextMeshPro3D>();
        base.GetComponentsInParent<Transform>();
    }
    /// <summary>
    /// Only stores values; nothing moves until the next Update that runs a layout.
    /// </summary>
    public void Init(Vector2 theMargin, Vector2 theSize, string theTextDico, string theTextFr, string theTextEn)
    {
        myMargin = theMargin;
        mySize = theSize;
        TextFr = theTextFr;
        TextEn = theTextEn;
        TextDico = theTextDico;
    }
    /// <summary>
    /// Measures renderer bounds as if the object sat at the origin with a world scale of one,
    /// giving the unscaled size and the pivot-to-center shift that ComputeAdjust scales by its
    /// ratio.
    /// </summary>
    private Bounds CalculateLocalBounds()
    {
        bool myFirst = true;
        // save object transform before reseting it
        Vector3 objectPos = transform.position;
        // The original z is kept in zpos and reused as the depth of the placed object.
        zpos = objectPos.z;

        transform.position = Vector3.zero;
        Vector3 objectScale = transform.localScale;
        transform.localScale = Vector3.one;

        Vector3 objectLossyScale = transform.lossyScale;
        // The parent's world scale is divided out: with a parent scale of 2, localScale becomes
        // 0.5 and the world scale becomes 1.
        transform.localScale = new Vector3(1 / objectLossyScale.x,
                                                       1 / objectLossyScale.y,
                                                       1 / objectLossyScale.z);

        Bounds retVal = new Bounds(Vector3.zero, Vector3.zero);
        Transform[] children1 = { };
        if (UseSubRender)
        {
            // With UseSubRender, renderers on all descendants count; otherwise only this object's
            // renderer counts.
            children1 = this.GetComponentsInChildren<Transform>();
        }
        else
        {
            children1 = new Transform[1] { this.transform };
        }
        for (int i = 0; i < children1.Length; i++)
        {
            RTLTextMeshPro3D text = children1[i].GetComponent<RTLTextMeshPro3D>();
            Renderer render = children1[i].GetComponent<Renderer>();
            // Text renderers are skipped, so text does not change the measured area.
            if (text == null && render != null)
            {
                Bounds childBounds = render.bounds;

                // The first renderer seeds the result, because encapsulating into the initial
                // zero-sized Bounds would also pull in the origin; if no renderer matches,
                // zero-sized bounds at the origin are returned.
                if (myFirst)
                {
                    retVal.extents = childBounds.extents;
                    retVal.center = childBounds.center;
                    myFirst = false;
                }
                else
                {
                    retVal.Encapsulate(childBounds);
                }
            }
        }
        // restoring object transform
        transform.position = objectPos;
        transform.localScale = objectScale;

        return retVal;
    }
    public bool KeepRatio = true;

    private int imag = -1;
    private bool FirstRedrawAllDone;
    /// <summary>
    /// Public so that clearing it forces the bounds to be measured again on the next ComputeAdjust.
    /// </summary>
    public bool IsBoundComputed = false;
    RTLTextMeshPro3D[] myRtlTextMulti;
    Bounds theBound;
    Vector2 halfScreenSize;
    Vector3 theCenter;
    Vector3 theScale;
    public CRect myRect;
    public bool DoAdjust = false;
    public bool IsThisAdjust = false;
    public UnityEvent myEvent;
    public bool UseSubRender = true;
    /// <summary>
    /// When true, scale is still fitted but the position is left as is; myRect then follows the
    /// actual position.
    /// </summary>
    public bool DoNotUpdatePos = false;
    public bool IsDropDown = false;
    public bool IsOption = false;
    public bool IsIndicator = false;
    public bool IsBonus = false;
    public float zpos = 0;
    public bool ForceFlipX = false, ForceFlipY = false;
    /// <summary>
    /// Any value above -500 turns this on: the Y ratio becomes the X ratio times this value.
    /// </summary>
    public float Force_Ratio = -500;
    /// <summary>
    /// Any value above -500 sets the Z rotation to this many degrees on each layout.
    /// </summary>
    public float Force_Rotate = -500;
    public void Update()
    {
        if (DoAdjust)
        {
            DoAdjust = false;
            if (IsThisAdjust)
                IsThisAdjust = true;
            CS1.myLD.StartUpdate(false);
        }
        if (CS1.myS1.DoRedrawAll || !FirstRedrawAllDone)
        {
            if (!CS1.IsMeshUpdateBlocked)
            {
                if (IsThisAdjust)
                    IsThisAdjust = true;
                // Layout is skipped while the world scale is almost zero, because the fit divides
                // by lossyScale.
                if (transform.lossyScale.magnitude > 0.001f)
                {
                    if (IsMultiText)
                    {
                        for (int i = 0; i < myRtlTextMulti.Length; i++)
                        {
                            myRtlTextMulti[i].text = CS1.myLD.GetLangDico(TextDico);
                        }
                    }
                    ComputeAdjust();
                }
            }
        }
        // Set even when layout was blocked or skipped, so the forced first pass is attempted once.
        FirstRedrawAllDone = true;

        // Input is refreshed before the release flags below are read.
        CS1.myIC.UpdateInput();

        // The first set flag among IsDropDown, IsOption, IsIndicator and IsBonus picks its own
        // release flag; otherwise the generic isUp is used.
        bool isMouse = false;
        if (IsDropDown)
        {
            isMouse = CS1.myIC.isUpDropDown;
        }
        else if (IsOption)
        {
            isMouse = CS1.myIC.isUpOption;
        }
        else if (IsIndicator)
        {
            isMouse = CS1.myIC.isUpIndicator;
        }
        else if (IsBonus)
        {
            isMouse = CS1.myIC.isUpBonus;
        }
        else
        {
            isMouse = CS1.myIC.isUp;
        }

        // Hit-tests against the rectangle from the latest ComputeAdjust.
        if (isMouse && myRect.PtInRect(CS1.myIC.mousePointObj))
        {
            myEvent.Invoke();
        }
    }

    private void OnEnable()
    {
    }
    /// <summary>
    /// Returns the magnitude of the fitted half-size, or 0 when Parent mode finds neither supported
    /// parent; in that case the transform and myRect are left unchanged.
    /// </summary>
    public float ComputeAdjust()
    {
        if (!IsBoundComputed)
        {
            theBound = CalculateLocalBounds();
            theScale = theBound.extents;
            theCenter = theBound.center;
            IsBoundComputed = true;
        }
        Vector3 myAdjust;
        Vector3 newScale;
        if (theParent == spriteAdjust.imageParent.FullScreen)
        {
            halfScreenSize = CS1.myLD.RealScreenSize;
            myAdjust = Vector3.zero;
            // The first entry is the closest mainAdjust, starting from this object upward.
            mainAdjust[] myParents = transform.GetComponentsInParent<mainAdjust>();
            if (myParents.Length != 0)
            {
                // The parent is recomputed first, so its theScale and theOffset match the current
                // screen.
                myParents[0].ComputeMainAdjust();
                halfScreenSize = myParents[0].theScale;
                myAdjust = myParents[0].theOffset;
            }
        }
        else
        {
            // Parent mode needs a non-null transform.parent.
            meshAdjustNew parentMeshAdjust = transform.parent.GetComponent<meshAdjustNew>();
            if (parentMeshAdjust != null)
            {
                parentMeshAdjust.ComputeAdjust();
                // Z is zeroed so the depth comes only from zpos.
                myAdjust = parentMeshAdjust.myRect.Center();
                myAdjust.z = 0;
                halfScreenSize = parentMeshAdjust.myRect.Size() / 2f;
            }
            else
            {
                rtlTextAdjust parentText = transform.parent.GetComponent<rtlTextAdjust>();
                if (parentText != null)
                {
                    // The parent's Start and SetTextPos run before its position and sizeDelta are
                    // read.
                    parentText.Start();
                    parentText.SetTextPos();
                    myAdjust = parentText.myTransform.position;
                    myAdjust.z = 0;
                    halfScreenSize = parentText.myTransform.sizeDelta / 2.0f;
                }
                else
                {
                    return 0;
                }
            }
        }

        // Example: half-size (10, 6), mySize (0.5, 0.5), bound extents (2, 1) give ratio (2.5, 3).
        // KeepRatio takes 2.5 for both axes and newScale (5, 5), so the mesh's half-width fills 5
        // units and its half-height is 2.5.
        Vector3 ratio = new Vector3(halfScreenSize.x * mySize.x / theScale.x, halfScreenSize.y * mySize.y / theScale.y, 1);

        if (Force_Ratio > -500)
        {
            ratio = new Vector3(ratio.x, ratio.x * Force_Ratio, 1);
            // The anchor offset uses the width-based half-size on both axes.
            newScale = new Vector3(halfScreenSize.x * mySize.x, halfScreenSize.x * mySize.x, 0);
        }
        else
        if (KeepRatio)
        {
            if (ratio.x < ratio.y)
            {
                ratio = Vector3.one * ratio.x;
                newScale = new Vector3(halfScreenSize.x * mySize.x, halfScreenSize.x * mySize.x, 0);
            }
            else
            {
                ratio = Vector3.one * ratio.y;
                newScale = new Vector3(halfScreenSize.y * mySize.y, halfScreenSize.y * mySize.y, 0);
            }
        }
        else
        {
            // Without KeepRatio each axis is stretched on its own to fill its share.
            newScale = new Vector3(halfScreenSize.x * mySize.x, halfScreenSize.y * mySize.y, 0);
        }

        transform.localScale = Vector3.one;
        Vector3 objectLossyScale = transform.lossyScale;
        // Measured at localScale one, the parent's world scale is divided out so the world scale
        // equals ratio; ForceFlip negates an axis.
        transform.localScale = new Vector3(ratio.x / objectLossyScale.x * (ForceFlipX ? -1 : 1),
                                                   ratio.y / objectLossyScale.y * (ForceFlipY ? -1 : 1),
                                                   ratio.z);

        if (Force_Rotate > -500)
        {
            transform.localEulerAngles = new Vector3(0, 0, Force_Rotate);
        }

        // Subtracting the scaled bounds center puts the visible center, not the pivot, on the
        // anchor point.
        float offsetX = halfScreenSize.x * (-0.5f + myMargin.x) * 2 - theCenter.x * ratio.x;
        switch (theMeshPos)
        {
            default:
                break;
            case spriteAdjust.imagePos.Left:
            case spriteAdjust.imagePos.LeftUp:
            case spriteAdjust.imagePos.LeftDown:
                offsetX += newScale.x;
                break;
            case spriteAdjust.imagePos.RightUp:
            case spriteAdjust.imagePos.Right:
            case spriteAdjust.imagePos.RightDown:
                offsetX -= newScale.x;
                break;
        }

        float offsetY = halfScreenSize.y * (0.5f - myMargin.y) * 2 - theCenter.y * ratio.y;
        switch (theMeshPos)
        {
            case spriteAdjust.imagePos.LeftUp:
            case spriteAdjust.imagePos.Up:
            case spriteAdjust.imagePos.RightUp:
                offsetY -= newScale.y;
                break;
            case spriteAdjust.imagePos.RightDown:
            case spriteAdjust.imagePos.Down:
            case spriteAdjust.imagePos.LeftDown:
                offsetY += newScale.y;
                break;
            default:
                break;
        }
        
        // myAdjust moves the result into the parent region; its z is zero, so depth is zpos.
        Vector3 theOffset = new Vector3(offsetX, offsetY, zpos) + myAdjust;

        if (DoNotUpdatePos == false)
        {
            transform.position = theOffset;
        }
        // Read back so myRect matches the real position when DoNotUpdatePos kept it.
        theOffset = transform.position;
        // Centered on the pivot position, with half-size equal to the bound extents times ratio.
        myRect = new CRect(theOffset.x - theBound.extents.x * ratio.x, theOffset.y - theBound.extents.y * ratio.y, theBound.extents.x * ratio.x * 2, theBound.extents.y * ratio.y * 2);
        myRect.text();
        return newScale.magnitude;
    }
}
