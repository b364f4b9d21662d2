/*
 * Holds the program-wide shared state and the small geometry types the UI controls use. CS1 is a
 * static registry of controller references, modifier-bit constants and input-blocking flags.
 * CPoint, CRect and CSize carry positions, rectangles and sizes in a y-down screen space, where
 * top is less than bottom. InputController and DropDownControlNew reach every other controller
 * through the CS1 fields, so those references must be assigned before the first Update that reads
 * them.
 */
using UnityEngine;
using TMPro;

public static class CS1
{    
    /// <summary>
    /// Shared controller references that the input and dropdown controls read through CS1; each
    /// stays null until assigned, and a call through it before then throws.
    /// </summary>
    public static Sudoku1 myS1;
    public static WindowsController myWC;
    public static InputController myIC;
    public static LangDico myLD;
    public static DisplayWords myDW;

    /// <summary>
    /// When set, InputController adds MK_CONTROL to the flags of every touch and mouse event, as if
    /// Control were held.
    /// </summary>
    public static bool IsCtrlSet = false;   // keyboard Control key set
    /// <summary>
    /// InputController appends one line to this on each touch-input pass, so it keeps growing until
    /// something clears it.
    /// </summary>
    public static string debugString;

    /// <summary>
    /// Bit flags for InputController.nFlags, using the Win32 MK_ mouse-key values; InputController
    /// sums them, so each held key or button contributes its bit.
    /// </summary>
    public const int MK_CONTROL = 0x0008;
    public const int MK_LBUTTON = 0x0001;
    public const int MK_MBUTTON = 0x0010;
    public const int MK_RBUTTON = 0x0002;
    public const int MK_SHIFT = 0x0004;
    public const int MK_XBUTTON1 = 0x0020;
    public const int MK_XBUTTON2 = 0x0040;

    /// <summary>
    /// Boolean aliases for visibility states, where true means shown.
    /// </summary>
    public const bool SW_HIDE = false;
    public const bool SW_SHOW = true;

    public static float min(float x, float y)
    {
        return x > y ? y : x;
    }
    public static float max(float x, float y)
    {
        return x > y ? x : y;
    }
    public static int abs(int x)
    {
        return x > 0 ? x : -x;
    }

    public static bool DoGetMouse = true;     // do recall get mouse until end
    public static bool EndDoGetMouse = false; // end of get mouse recall
    public static bool IsDialogRunning = false;     // if true, stop all mouse/key operations in game
    public static bool IsMeshUpdateBlocked = false;
}
public class CPoint3
{
    public int x;
    public int y;
    public int z;
}

/// <summary>
/// Float 2D point, serializable so Unity can store it in inspector fields; the Vector2 and Vector3
/// constructors keep x and y and drop z.
/// </summary>
[System.Serializable]
public class CPoint
{
    public float x = 0.0f;
    public float y = 0.0f;

    public void Set(CPoint myPoint)
    {
        x = myPoint.x;
        y = myPoint.y;
    }
    public CPoint(float xc, float yc)
    {
        x = xc;
        y = yc;
    }

    public CPoint(Vector3 theVec)
    {
        x = theVec.x;
        y = theVec.y;
    }

    public CPoint(Vector2 myPt)
    {
        x = myPt.x;
        y = myPt.y;
    }

    public CPoint()
    {
        x = 0.0f; y = 0.0f;
    }

    /// <summary>
    /// Places the point on the z=0 plane.
    /// </summary>
    public Vector3 ToVector3()
    {
        return new Vector3(x, y, 0.0f);
    }

    public string text()
    {
        string res = "(x=" + x.ToString() + " y=" + y.ToString();
        return res;
    }

    public string textXY()
    {
        // Semicolon-delimited form: (3, 4) gives ";x;3;y;4;", so the fields split cleanly on ';'.
        string res = ";x;" + x.ToString() + ";y;" + y.ToString() + ";";
        return res;
    }

    /// <summary>
    /// Compares both coordinates as exact floats, and a null argument gives false; the cast to
    /// object makes the null test a reference check instead of the overloaded ==.
    /// </summary>
    public bool Equals(CPoint b)
    {
        if ((object)b == null)
            return false;

        return x == b.x && y == b.y;
    }

    /// <summary>
    /// Member-wise exact comparison; InputController uses != so that it sends a mouse move only
    /// when the cursor position has changed.
    /// </summary>
    public static bool operator ==(CPoint a, CPoint b)
    {
        return a.x == b.x && a.y == b.y;
    }

    public static bool operator !=(CPoint a, CPoint b)
    {
        return a.x != b.x || a.y != b.y;
    }

    /// <summary>
    /// Hashes only the truncated x, so points equal under == share a hash; (2.7, 5) and (2.1, 9)
    /// both hash to 2.
    /// </summary>
    public override int GetHashCode()
    {
        return (int)x;
    }
}


/// <summary>
/// Axis-aligned rectangle stored as its four edges in y-down coordinates, so Height is bottom - top
/// and top is the smaller value for a normal rectangle.
/// </summary>
[System.Serializable]
public class CRect
{
    public float left = 0.0f;
    public float right = 0.0f;
    public float top = 0.0f;
    public float bottom = 0.0f;

    /// <summary>
    /// Builds from an origin plus a size: (10, 20, 30, 40) gives left 10, top 20, right 40, bottom
    /// 60.
    /// </summary>
    public CRect(float x, float y, float width, float height)
    {
        left = x;
        top = y;
        right = x + width;
        bottom = y + height;
    }
    public CRect(Rect theR)
    {
        left = theR.xMin;
        top = theR.yMin;
        right = theR.xMax;
        bottom = theR.yMax;
    }
    public CRect(CRect theR)
    {
        left = theR.left;
        top = theR.top;
        right = theR.right;
        bottom = theR.bottom;
    }
    /// <summary>
    /// Defaults to an 800 by 460 rectangle at the origin rather than an empty one.
    /// </summary>
    public CRect()
    {
        left = 0;
        top = 0;
        right = 800;
        bottom = 460;
    }

    /// <summary>
    /// Centers the given size on (xc, yc): center (50, 50) with size 20 by 10 gives left 40, top
    /// 45, right 60, bottom 55.
    /// </summary>
    public void SetByCenter(float xc, float yc, float width, float height)
    {
        left = xc - width / 2.0f;
        top = yc - height / 2.0f;
        right = xc + width / 2.0f;
        bottom = yc + height / 2.0f;
    }

    public float Width()
    {
        return right - left;
    }

    public float Height()
    {
        return bottom - top;
    }

    public Vector2 Size()
    {
        return new Vector2(Width(), Height());
    }

    public CPoint TopLeft()
    {
        CPoint o = new CPoint(left, top);
        return o;
    }

    public CPoint BottomRight()
    {
        CPoint o = new CPoint(right, bottom);
        return o;
    }

    public Vector3 TopLeftV()
    {
        Vector3 o = new Vector3(left, top, 0.0f);
        return o;
    }

    public Vector3 BottomRightV()
    {
        Vector3 o = new Vector3(right, bottom, 0.0f);
        return o;
    }

    public void Set(CRect myRect)
    {
        left = myRect.left;
        right = myRect.right;
        top = myRect.top;
        bottom = myRect.bottom;
    }

    public void Set(float vleft, float vtop, float vright, float vbottom)
    {
        left = vleft;
        right = vright;
        top = vtop;
        bottom = vbottom;
    }

    public void SizeFactor(float factor)
    {
        // Scales width and height by factor about the current center; cx and cy hold twice the
        // center, which saves a division. Example: left 0, right 100, factor 0.5 gives dx 50 and
        // cx 100, so left 25 and right 75.
        float dx = (right - left) * factor;
        float dy = (bottom - top) * factor;
        float cx = right + left;
        float cy = bottom + top;
        left = (cx - dx) / 2.0f;
        top = (cy - dy) / 2.0f;
        right = (cx + dx) / 2.0f;
        bottom = (cy + dy) / 2.0f;
    }

    // size from the size of a button or text
    public void SizeFactorXY(float factorX, float factorY)
    {
        // Same center-preserving scaling as SizeFactor with separate factors: a width of 100 with
        // factorX 2 becomes 200, and the height is unchanged when factorY is 1.
        float dx = (right - left) * factorX;
        float dy = (bottom - top) * factorY;
        float cx = right + left;
        float cy = bottom + top;
        left = (cx - dx) / 2.0f;
        top = (cy - dy) / 2.0f;
        right = (cx + dx) / 2.0f;
        bottom = (cy + dy) / 2.0f;
    }

    public void SetSquare()
    {
        // Shrinks the longer side to the length of the shorter one while keeping the center: 100
        // wide by 60 tall becomes a 60 by 60 square, with factor being the half-side 30.
        float factor = Mathf.Min(right - left, bottom - top) / 2.0f;
        float cx = (left + right) / 2.0f;
        left = cx - factor;
        right = cx + factor;
        float cy = (bottom + top) / 2.0f;
        top = cy - factor;
        bottom = cy + factor;
    }
    // set rectangle square with a factor, k=0 --> like setsquare, k=1 --> no changes
    public void SetQSquare(float k)
    {
        // The half-height becomes min(hdy, k*hdx) and the half-width min(hdx, k*hdy), both
        // centered. For 100 by 60 with k = 0.5: hdx 50, hdy 30, factor = min(30, 25) = 25 and
        // factorH = min(50, 15) = 15, giving 30 wide by 50 tall.
        float hdx = (right - left) / 2.0f;
        float hdy = (bottom - top) / 2.0f;
        float factor = Mathf.Min(hdy, hdx * k);
        float factorH = Mathf.Min(hdx, hdy * k);
        float cx = (left + right) / 2.0f;
        left = cx - factorH;
        right = cx + factorH;
        float cy = (bottom + top) / 2.0f;
        top = cy - factor;
        bottom = cy + factor;
    }

    public Vector2 Center()
    {
        return new Vector2((left + right) / 2.0f, (bottom + top) / 2.0f);
    }

    public bool PtInRect(CPoint thePoint)
    {
        // Edges are inclusive, so a point exactly on the right or bottom edge counts as inside.
        return thePoint.x >= left && thePoint.x <= right && thePoint.y >= top && thePoint.y <= bottom;
    }

    public string text()
    {
        // Debug text with origin and size; left 10, top 20, right 40, bottom 60 reports dx=30
        // dy=40.
        float dx = right - left;
        float dy = bottom - top;
        string res = "(x=" + left.ToString() + " y=" + top.ToString() + " dx=" + dx.ToString() + " dy=" + dy.ToString();
        return res;
    }

    public string textLTRB()
    {
        string res = "left;" + left.ToString() + ";top;" + top.ToString() + ";right;" + right.ToString() + ";bottom;" + bottom.ToString() + ";";
        return res;
    }
}

/// <summary>
/// Width and height pair; the CPoint and Vector2 constructors take x as cx and y as cy.
/// </summary>
public class CSize
{
    public float cx = 0;
    public float cy = 0;

    public CSize()
    {
        cx = 0.0f;
        cy = 0;
    }

    public CSize(float x, float y)
    {
        cx = x;
        cy = y;
    }

    public CSize(CPoint pt)
    {
        cx = pt.x;
        cy = pt.y;
    }

    public CSize(Vector2 pt)
    {
        cx = pt.x;
        cy = pt.y;
    }

}
