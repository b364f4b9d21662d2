/*
 * Computes a screen region for a group of meshes: a half-size (theScale) and a center (theOffset)
 * set by a margin, a size fraction and an anchor, plus the matching myRect. The region is
 * recomputed in every frame while CS1.myS1.DoRedrawAll is set. A meshAdjustNew with a FullScreen
 * parent calls ComputeMainAdjust on its nearest mainAdjust ancestor and lays itself out inside
 * theScale around theOffset.
 */
using UnityEngine;

public class mainAdjust : MonoBehaviour
{
    // Start is called before the first frame update
    void Start()
    {
        base.GetComponentsInParent<Transform>();
        DoUpdating = false;
    }

    public spriteAdjust.imagePos theMeshPos;
    /// <summary>
    /// A margin m moves the region's reference edge inward by 2·m·halfScreenSize along that axis.
    /// </summary>
    public Vector2 myMargin = new Vector2(0.05f, 0.05f);
    /// <summary>
    /// The region's half-size is halfScreenSize scaled by this fraction per axis.
    /// </summary>
    public Vector2 mySize = new Vector2(0.5f, 0.5f);
    Vector2 halfScreenSize;

    public CRect myRect;
    public Vector3 theScale, theOffset;
    public bool DoAdjust = false;
    public bool IsThisAdjust = false;
    private bool DoUpdating;

    // Update is called once per frame
    private void Update()
    {
        if (DoAdjust)
        {
            DoAdjust = false;
            if (IsThisAdjust)
                IsThisAdjust = true;
            // DoAdjust is cleared first, so each request triggers StartUpdate only once.
            CS1.myLD.StartUpdate(false);
        }
        if (CS1.myS1.DoRedrawAll)
        {
            if (IsThisAdjust)
                IsThisAdjust = true;
            DoUpdating = true;
            ComputeMainAdjust();
        }
    }

    private void OnEnable()
    {
    }
    public void ComputeMainAdjust()
    {
        halfScreenSize = CS1.myLD.RealScreenSize;

        theScale = new Vector3(halfScreenSize.x * mySize.x, halfScreenSize.y * mySize.y, 0);

        // Example: halfScreenSize.x 10, margin 0.05, mySize.x 0.5 gives offsetX -9 and theScale.x
        // 5; a Left anchor moves the center to -4, so the region spans -9 to 1. Center, Up, Down
        // and Adjust keep the center on the margin line.
        float offsetX = halfScreenSize.x * (-0.5f + myMargin.x) * 2;

        switch (theMeshPos)
        {
            case spriteAdjust.imagePos.Left:
            case spriteAdjust.imagePos.LeftUp:
            case spriteAdjust.imagePos.LeftDown:
                offsetX += theScale.x;
                break;
            case spriteAdjust.imagePos.RightUp:
            case spriteAdjust.imagePos.Right:
            case spriteAdjust.imagePos.RightDown:
                offsetX -= theScale.x;
                break;
            default:
                break;
        }

        // Mirrors the X case from the top edge: halfScreenSize.y 6 and margin 0.05 give 5.4, and
        // Up anchors subtract theScale.y so the top edge sits at 5.4.
        float offsetY = halfScreenSize.y * (0.5f - myMargin.y) * 2;
        switch (theMeshPos)
        {
            case spriteAdjust.imagePos.LeftUp:
            case spriteAdjust.imagePos.Up:
            case spriteAdjust.imagePos.RightUp:
                offsetY -= theScale.y;
                break;
            case spriteAdjust.imagePos.RightDown:
            case spriteAdjust.imagePos.Down:
            case spriteAdjust.imagePos.LeftDown:
                offsetY += theScale.y;
                break;
            default:
                break;
        }

        theOffset = new Vector3(offsetX, offsetY, 0);

        // Built from the lower-left corner (center minus half-size) and the full width and height.
        myRect = new CRect(theOffset.x - theScale.x, theOffset.y - theScale.y, theScale.x * 2, theScale.y * 2);
        myRect.text();
    }
}
