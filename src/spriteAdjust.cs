/*
 * Scales and places a SpriteRenderer to fill the view once, on Start. The anchor comes from
 * myPosLandscape when the screen aspect is wider than the sprite's, and from myPosPortrait
 * otherwise. The transform uses factor, derived from the camera's world point at the object's
 * depth. factorZ0 and offsetZ0, derived from CS1.myLD.RealScreenSize, are kept for GetObjPos and
 * GetObjScale, which map sprite pixel positions and scale into that space. Both call Start first,
 * so the mapping exists even before Unity starts the component; later relayout needs a direct
 * SetImagePos call.
 */
using UnityEngine;

public class spriteAdjust : MonoBehaviour
{
    /// <summary>
    /// Anchor choices; in SetImagePos, Adjust stretches to fill both axes with an extra Y factor.
    /// </summary>
    public enum imagePos : int
    {
        Center,
        Left,
        LeftUp,
        Up,
        RightUp,
        Right,
        RightDown,
        Down,
        LeftDown,
        Adjust
    };

    public imagePos myPosPortrait = imagePos.Adjust;
    public imagePos myPosLandscape;
    /// <summary>
    /// In the Adjust case this multiplies the Y scale; GetObjScale divides it back out.
    /// </summary>
    public float AdjustYFactor = 1;

    public enum imageParent
    {
        FullScreen,
        Parent,
    };

    Vector3 screen;
    Vector3 viewportPosition, viewportPositionZ0;
    Vector2 image;
    Vector3 factor, factorZ0;
    Vector3 offset, offsetZ0;
    /// <summary>
    /// Pixels per unit of the sprite, used to turn pixel positions into sprite units.
    /// </summary>
    float ImPixel;
    float AppliedYFactor = 1;
    /// <summary>
    /// Makes Start run once, so GetObjPos and GetObjScale can call it freely.
    /// </summary>
    bool IsStarted = false;

    private void Start()
    {
        if (IsStarted)
            return;
        IsStarted = true;

        SetImagePos ();
   }

    private void Update()
    {
    }

    public void SetImagePos()
    {
        SpriteRenderer sr = GetComponent<SpriteRenderer>();
        // Reset each time, so it only differs from 1 when the Adjust case runs.
        AppliedYFactor = 1;

        viewportPositionZ0 = CS1.myLD.RealScreenSize;
        // Midway between the current Screen size and lastScreenSize, and the top-right pixel when
        // they match; z is the camera distance so the world point lies on the sprite's plane.
        screen = new Vector3((Screen.width + CS1.myLD.lastScreenSize.x) / 2f, (Screen.height + CS1.myLD.lastScreenSize.y) / 2f, transform.position.z - Camera.main.transform.position.z);
        viewportPosition = Camera.main.ScreenToWorldPoint(screen);

        image = sr.sprite.bounds.size;
        ImPixel = sr.sprite.pixelsPerUnit;
        // Twice the corner divided by the sprite size: corner (8, 4.5) and sprite 4 by 3 give
        // factor (4, 3).
        factor.x = viewportPosition.x / image.x * 2;
        factor.y = viewportPosition.y / image.y * 2;
        factor.z = 1;

        factorZ0.x = viewportPositionZ0.x/ image.x * 2;
        factorZ0.y = viewportPositionZ0.y / image.y * 2;
        factorZ0.z = 1;

        float ratio = 1.0f;
        // Screen aspect over sprite aspect: 1920 by 1080 with a 4 by 3 sprite gives about 1.33, so
        // the landscape anchor is used.
        ratio = (screen.x / image.x) * image.y / screen.y;

        if (ratio > 1)
        {
            {
               // The height left beyond the view once Y takes the X factor: factor (4, 3) and
               // corner y 4.5 give 1.5, since the half-height grows to 6.
               float DeltaScale = (factor.x / factor.y - 1) * viewportPosition.y;
                float DeltaScaleZ0 = (factorZ0.x / factorZ0.y - 1) * viewportPositionZ0.y;
                switch (myPosLandscape)
                {
                    case imagePos.Center:
                    case imagePos.Left:
                    case imagePos.Right:
                        // Uniform scale from X, centered, so any extra height is cropped equally
                        // at the top and bottom.
                        factor.y = factor.x;
                        factorZ0.y = factorZ0.x;
                        offset = new Vector3(0, 0, transform.position.z);
                        offsetZ0 = new Vector3(0, 0, 0);
                        transform.localScale = factor;
                        transform.position = offset;
                        break;
                    case imagePos.LeftUp:
                    case imagePos.Up:
                    case imagePos.RightUp:
                        factor.y = factor.x;
                        factorZ0.y = factorZ0.x;
                        // Moving down by DeltaScale puts the sprite's top edge on the top of the
                        // view.
                        offset = new Vector3(0, -DeltaScale, transform.position.z);
                        offsetZ0 = new Vector3(0, -DeltaScaleZ0, 0);
                        transform.localScale = factor;
                        transform.position = offset;
                        break;
                    case imagePos.RightDown:
                    case imagePos.Down:
                    case imagePos.LeftDown:
                        factor.y = factor.x;
                        factorZ0.y = factorZ0.x;
                        offset = new Vector3(0, DeltaScale, transform.position.z);
                        offsetZ0 = new Vector3(0, DeltaScaleZ0, 0);
                        transform.localScale = factor;
                        transform.position = offset;
                        break;
                    case imagePos.Adjust:
                        // Fills both axes independently, with Y further stretched.
                        factor.y *= AdjustYFactor;
                        factorZ0.y *= AdjustYFactor;
                        AppliedYFactor = AdjustYFactor;
                        offset = new Vector3(0, 0, transform.position.z);
                        offsetZ0 = new Vector3(0, 0, 0);
                        transform.localScale = factor;
                        transform.position = offset;
                        break;
                    default:
                        break;
                }
            }
        }
        else
        {
            // The width left beyond the view once X takes the Y factor, used to pin the left or
            // right edge.
            float DeltaScale = (factor.y / factor.x - 1) * viewportPosition.x;
            float DeltaScaleZ0 = (factorZ0.y / factorZ0.x - 1) * viewportPositionZ0.x;

            switch (myPosPortrait)
            {
                case imagePos.Center:
                case imagePos.Up:
                case imagePos.Down:
                    offset = new Vector3(0, 0, transform.position.z);
                    factor.x = factor.y;
                    factorZ0.x = factorZ0.y;
                    offset = new Vector3(0, 0, transform.position.z);
                    offsetZ0 = new Vector3(0, 0, 0);
                    transform.localScale = factor;
                    transform.position = offset;
                    break;
                case imagePos.Left:
                case imagePos.LeftUp:
                case imagePos.LeftDown:
                    transform.position = new Vector3(DeltaScale, 0, transform.position.z);
                    factor.x = factor.y;
                    factorZ0.x = factorZ0.y;
                    offset = new Vector3(DeltaScale, 0, transform.position.z);
                    offsetZ0 = new Vector3(DeltaScaleZ0, 0, 0);
                    transform.localScale = factor;
                    transform.position = offset;
                    break;
                case imagePos.RightUp:
                case imagePos.Right:
                case imagePos.RightDown:
                    transform.position = new Vector3(-DeltaScale, 0, transform.position.z);
                    factor.x = factor.y;
                    factorZ0.x = factorZ0.y;
                    offset = new Vector3(-DeltaScale, 0, transform.position.z);
                    offsetZ0 = new Vector3(-DeltaScaleZ0, 0, 0);
                    transform.localScale = factor;
                    transform.position = offset;
                    break;
                case imagePos.Adjust:
                    factor.y *= AdjustYFactor;
                    factorZ0.y *= AdjustYFactor;
                    AppliedYFactor = AdjustYFactor;
                    offset = new Vector3(0, 0, transform.position.z);
                    offsetZ0 = new Vector3(0, 0, 0);
                    transform.localScale = factor;
                    transform.position = offset;
                    break;
                default:
                    break;
            }
         }
}

    /// <summary>
    /// Treats imPos as pixels from the sprite's top-left corner, with y growing downward. Example:
    /// ImPixel 100, factorZ0.x 2 and viewportPositionZ0.x 4 map x 200 to 0. The z coordinate is
    /// always 0.
    /// </summary>
    public Vector3 GetObjPos(Vector3 imPos)
    {
        Start();
        Vector3 objPos = imPos;
        objPos.x = imPos.x / ImPixel * factorZ0.x - viewportPositionZ0.x + offsetZ0.x ;
        objPos.y = viewportPositionZ0.y - imPos.y / ImPixel * factorZ0.y + offsetZ0.y ;
        objPos.z = 0 ;
        return objPos;
    }
    /// <summary>
    /// Returns the mean of the X and Y factors measured against RealScreenSize.
    /// </summary>
    public float GetObjScale()
    {
        Start();
        // The Adjust stretch, where it was applied, is divided out so it does not change the
        // reported uniform scale; AdjustYFactor must not be zero.
        float theScale = (factorZ0.x + factorZ0.y / AppliedYFactor) / 2;
        return theScale;
    }
}
