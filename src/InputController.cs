/*
 * Samples mouse, touch and keyboard once per frame and turns them into per-frame flags. Presses,
 * releases, moves and keys go to CS1.myS1 as Windows-style mouse messages, with y measured from
 * the top. Copies of the raw up, down and pressed flags for option, indicator, bonus and dropdown
 * handling are taken before the main flags are cleared for an open dropdown, parameters screen or
 * dialog, so those parts keep working while the board is blocked. Touch input follows the newest
 * touch and maps a second finger to Control-modified events; swipe detection runs last, on both
 * the main and the option flags.
 */
using UnityEngine;
using UnityEngine.UI;

public class InputController : MonoBehaviour
{

    public bool isUp;           // is true each up independing if in Ui is touch
    public bool isUpSamePos;    // is true each movement of source and target widget are the same
    public bool isUpOption;
    public bool isUpIndicator;
    public bool isDownIndicator;
    public bool isUpBonus;
    public bool isUpDropDown;
    public bool isDown;         // is true each down independing of in widget
    public bool isDownOption;
    public bool isPressed;      // is true if button is pressed
    public bool isPressedOption;

    public SwipeType isSwipe;
    public SwipeType isSwipeInfo;
    /// <summary>
    /// Swipe thresholds as fractions of the screen: travel along the swipe axis must exceed
    /// swipeMaxDistance and drift on the other axis must stay below swipeMinDistance, all within
    /// swipeDuration seconds.
    /// </summary>
    public float swipeMaxDistance = 0.2f;
    public float swipeMinDistance = 0.08f;
    public float swipeDuration = 1.0f;

    public int keyIn;           // is set if there is a direct key in
    public int nFlags;          // flags = 1 if left button, 2 if right button, 4 if Shift, 8 if Control, 16 if middle button
    public bool IsIndicator = false;
    public CRect myIndicatorRect;
    public bool oldIsPoint = false;
    public bool oldIsMoving2cells = false;
    public bool IsMoving2cells = false;
    public bool Moving2cellsDown = false;
    public bool Moving2cellsUp = false;

    public Vector3 mousePosUI;  // Position of mouse in UI refercial
    public Vector3 mouseDownPosUI;  // Mouse down Position of mouse in UI refercial
    public Vector3 mousePosObj; // Position of mouse in Object refercial 
    public bool TestUpMove;

    public CPoint mousePoint;
    public CPoint mousePointObj;

    public bool isPoint = false;
    public int curPoint;

    private float timeDone;        // time done for next udate

    public bool IsIndicatorOn = false;

    /// <summary>
    /// Last touch-down point, replayed as a release when a second finger lands.
    /// </summary>
    private CPoint myOldTouchPt = new CPoint();
    /// <summary>
    /// Last mouse position sent to OnMouseMove, so an unchanged position sends nothing.
    /// </summary>
    private CPoint oldMousePos = new CPoint();

    private Vector3 swipeStart;
    private float swipeTime;

    /// <summary>
    /// nActions counts forwarded events, and allActions logs them as entries such as "0-Ldd 1-Luu
    /// "; both only grow.
    /// </summary>
    public float nActions = 0.0f;
    public string allActions;

    /// <summary>
    /// Set once the replayed release for the first finger has been sent; cleared when the last
    /// finger lifts.
    /// </summary>
    private bool IsOldTouchDone = false;

    // Use this for initialization
    void Start()
    {
        timeDone = Time.time;
        IsIndicatorOn = false;
        isUp = false;
        isUpSamePos = false;
        isUpOption = false;
        isUpIndicator = false;
        isDownIndicator = false;
        isUpBonus = false;
        isUpDropDown = false;
        isDown = false;
        isDownOption = false;
        isPressed = false;
        isPressedOption = false;
        keyIn = -1;
        IsMoving2cells = false;
        Moving2cellsDown = false;
        Moving2cellsUp = false;
    }

    void test()
    {
        Vector3 myObjectPos = Vector3.zero;
        UpdateInput();
        if (isUp)
        {
            myObjectPos = mousePosObj;
        }
    }

    void Update()
    {
        UpdateInput();
    }

    public void UpdateInput()
    {
        // Time.time is constant within a frame, so several callers can invoke UpdateInput each
        // frame while the sampling runs only once.
        if (timeDone < Time.time)
        {
            timeDone = Time.time;

            isPressed = Input.GetMouseButton(0);
            isUp = Input.GetMouseButtonUp(0);
            isDown = Input.GetMouseButtonDown(0);
            mousePosUI = Input.mousePosition;

            keyIn = -1;
            nFlags = 0;

            // Only the first character typed this frame is used, lowercased, so 'A' and 'a' both
            // give 97.
            if (Input.inputString.Length > 0)
            {
                nFlags = (Input.GetKey(KeyCode.LeftControl) ? CS1.MK_CONTROL : 0)
                        + (Input.GetKey(KeyCode.RightControl) ? CS1.MK_CONTROL : 0)
                        + (Input.GetKey(KeyCode.LeftShift) ? CS1.MK_SHIFT : 0)
                        + (Input.GetKey(KeyCode.RightShift) ? CS1.MK_SHIFT : 0)
                        + (Input.GetMouseButton(0) ? 0 : 0)
                        + (Input.GetMouseButton(1) ? 1 : 0)
                        + (Input.GetMouseButton(2) ? CS1.MK_MBUTTON : 0);
                char myKey = Input.inputString[0];
                myKey = char.ToLowerInvariant(myKey);
                keyIn = (int)myKey;
            }

            // Index of the newest touch, or -1 when there is none; an existing touch overrides the
            // mouse flags and position.
            int nTouches = Input.touches.Length - 1;
            if (nTouches >= 0)
            {
                Touch lTouch = Input.touches[nTouches];
                isPressed = true;
                isUp = (lTouch.phase == TouchPhase.Ended);
                isDown = (lTouch.phase == TouchPhase.Began);
                mousePosUI = lTouch.position;
            }

            if (isDown)
            {
                mouseDownPosUI = mousePosUI;
            }

            // A release counts as same-position when it lies under 10 pixels from the press: press
            // (100, 200) and release (106, 207) are about 9.2 apart, so it qualifies.
            isUpSamePos = false;
            if (isUp)
            {
                Vector3 dif = mouseDownPosUI - mousePosUI;
                if (dif.magnitude < 10.0f)
                {
                    isUpSamePos = true;
                }
            }

            // The depth is minus the camera's z, which puts the world point on the z=0 plane for
            // an unrotated camera.
            Vector3 mp = new Vector3(mousePosUI.x, mousePosUI.y, -Camera.main.transform.position.z);
            mousePosObj = Camera.main.ScreenToWorldPoint(mp);
            mousePoint = new CPoint(mousePosUI);
            mousePointObj = new CPoint(mousePosObj);

            // Copies taken before blocking, so the dropdown, option, indicator and bonus handlers
            // still see the raw events.
            isUpDropDown = isUp;
            isUpOption = isUp;
            isDownOption = isDown;
            isPressedOption = isPressed;
            isUpIndicator = isUp;
            isDownIndicator = isDown;
            isUpBonus = isUp;

            // With a dropdown open, only isUpDropDown and the indicator flags survive; with the
            // parameters screen or a dialog, the option flags survive as well.
            if (CS1.myS1.theParamActivated != DropDownControlNew.myParam.Null)
            {
                isUp = false;
                isUpSamePos = false;
                isUpOption = false;
                isUpBonus = false;
                isDown = false;
                isDownOption = false;
                isPressedOption = false;
                isPressed = false;
                keyIn = -1;
                nFlags = 0;
            }
            else if (CS1.myS1.IsShowMainParameters || CS1.IsDialogRunning)
            {
                isUp = false;
                isUpSamePos = false;
                isUpBonus = false;
                isDown = false;
                isPressed = false;
                keyIn = -1;
                nFlags = 0;
            }

            // if keyboard --> test currentCell
            if (nTouches >= 0)
            {
                // Screen y starts at the bottom, so it is flipped against lastScreenSize to give
                // myS1 a top-down y. When a second finger lands, the first finger's press is
                // closed once with a release at its saved point, and the new press is sent with
                // MK_CONTROL.
                if (isDown)
                {
                    CPoint tp = new CPoint(mousePosUI);
                    tp.y = CS1.myLD.lastScreenSize.y - tp.y;

                    nFlags = CS1.IsCtrlSet ? CS1.MK_CONTROL : 0;
                    if (nTouches > 0 && !IsOldTouchDone)
                    {
                        CS1.myS1.OnLButtonUp(nFlags, myOldTouchPt);
                        allActions += nActions++ + "-LUD ";
                        IsOldTouchDone = true;
                    }
                    nFlags = (CS1.IsCtrlSet || nTouches > 0) ? CS1.MK_CONTROL : 0;
                    CS1.myS1.OnLButtonDown(nFlags, tp);
                    allActions += nActions++ + "-LDD ";
                    myOldTouchPt.Set(tp);

                }
                else if (isUp)
                {
                    CPoint tp = new CPoint(mousePosUI);
                    tp.y = CS1.myLD.lastScreenSize.y - tp.y;
                    nFlags = (CS1.IsCtrlSet || nTouches > 0) ? CS1.MK_CONTROL : 0;
                    // With one finger, the release is skipped if it was already sent when a second
                    // finger landed; releases during multi-touch are always sent.
                    if (!IsOldTouchDone || nTouches > 0)
                    {
                        CS1.myS1.OnLButtonUp(nFlags, tp);
                        allActions += nActions++ + "-LUU ";
                    }
                    if (nTouches == 0)
                        IsOldTouchDone = false;
                }
                else if (nTouches >= 0)
                {
                    // Touch moves are sent on every sampled frame while a finger is down, with no
                    // change check.
                    nFlags = (CS1.IsCtrlSet || nTouches > 0) ? CS1.MK_CONTROL : 0;
                    CPoint tp = new CPoint(mousePosUI);
                    tp.y = CS1.myLD.lastScreenSize.y - tp.y;
                    CS1.myS1.OnMouseMove(nFlags, tp);
                }
                CS1.debugString += "\nTouchold " + IsOldTouchDone.ToString();
            }
            else
            {
                // Desktop path: the flags combine held modifiers, the global Control toggle and
                // held mouse buttons; in this path mousePosUI equals Input.mousePosition.
                nFlags = (Input.GetKey(KeyCode.LeftControl) ? CS1.MK_CONTROL : 0)
                        + (Input.GetKey(KeyCode.RightControl) ? CS1.MK_CONTROL : 0)
                        + (Input.GetKey(KeyCode.LeftShift) ? CS1.MK_SHIFT : 0)
                        + (CS1.IsCtrlSet ? CS1.MK_CONTROL : 0)
                        + (Input.GetKey(KeyCode.RightShift) ? CS1.MK_SHIFT : 0)
                        + (Input.GetMouseButton(0) ? CS1.MK_LBUTTON : 0)
                        + (Input.GetMouseButton(1) ? CS1.MK_RBUTTON : 0)
                        + (Input.GetMouseButton(2) ? CS1.MK_MBUTTON : 0);
                if (isDown)
                {
                    CPoint tp = new CPoint(Input.mousePosition);
                    tp.y = CS1.myLD.lastScreenSize.y - tp.y;
                    CS1.myS1.OnLButtonDown(nFlags, tp);
                    allActions += nActions++ + "-Ldd ";
                }
                else if (isUp)
                {
                    CPoint tp = new CPoint(Input.mousePosition);
                    tp.y = CS1.myLD.lastScreenSize.y - tp.y;
                    CS1.myS1.OnLButtonUp(nFlags, tp);
                    allActions += nActions++ + "-Luu ";
                }
                else
                {
                    CPoint tp = new CPoint(Input.mousePosition);
                    tp.y = CS1.myLD.lastScreenSize.y - tp.y;
                    if (oldMousePos != tp)
                    {
                        oldMousePos.Set(tp);
                        CS1.myS1.OnMouseMove(nFlags, tp);
                    }
                }
                // The typed key goes to myS1 after any mouse event from the same pass.
                if (keyIn > -1)
                {
                    CS1.myS1.OnKeyDown(keyIn, 1, nFlags);
                }
            }
            // Swipe checks run after blocking, so CheckIfSwip sees the blocked main flags and
            // CheckIfSwipInfo sees the option flags.
            CheckIfSwip();
            CheckIfSwipInfo();
        }
    }

    void CheckIfSwip()
    {
        // Records the start point and time on a press; on a release within swipeDuration, it picks
        // the first matching direction in the order right, left, up, down. On a 1000 by 500
        // screen, a right swipe needs more than 200 pixels rightward and under 40 vertically; Up
        // means toward the top, since screen y grows upward.
        isSwipe = SwipeType.None;
        float h = Screen.width;
        float v = Screen.height;

        if (isDown)
        {
            swipeStart = mousePosUI;
            swipeTime = Time.time;
        }
        else if (isUp)
        {
            isSwipe = SwipeType.None;
            Vector2 swipeDis = mousePosUI - swipeStart;
            if (Time.time - swipeTime < swipeDuration)
            {
                if (swipeDis.x > swipeMaxDistance * h && Mathf.Abs(swipeDis.y) < swipeMinDistance * v)
                {
                    isSwipe = SwipeType.Right;
                    return;
                }
                else if (swipeDis.x < -swipeMaxDistance * h && Mathf.Abs(swipeDis.y) < swipeMinDistance * v)
                {
                    isSwipe = SwipeType.Left;
                    return;
                }
                else if (swipeDis.y > swipeMaxDistance * v && Mathf.Abs(swipeDis.x) < swipeMinDistance * h)
                {
                    isSwipe = SwipeType.Up;
                    return;
                }
                else if (swipeDis.y < -swipeMaxDistance * v && Mathf.Abs(swipeDis.x) < swipeMinDistance * h)
                {
                    isSwipe = SwipeType.Down;
                }
            }
        }
    }

    void CheckIfSwipInfo()
    {
        // Same test driven by the option flags, so swipes still register while the parameters
        // screen or a dialog blocks the main flags; it shares swipeStart and swipeTime with
        // CheckIfSwip, and when both see the press they store identical values.
        isSwipeInfo = SwipeType.None;
        float h = Screen.width;
        float v = Screen.height;

        if (isDownOption)
        {
            swipeStart = mousePosUI;
            swipeTime = Time.time;
        }
        else if (isUpOption)
        {
            isSwipeInfo = SwipeType.None;
            Vector2 swipeDis = mousePosUI - swipeStart;
            if (Time.time - swipeTime < swipeDuration)
            {
                if (swipeDis.x > swipeMaxDistance * h && Mathf.Abs(swipeDis.y) < swipeMinDistance * v)
                {
                    isSwipeInfo = SwipeType.Right;
                    return;
                }
                else if (swipeDis.x < -swipeMaxDistance * h && Mathf.Abs(swipeDis.y) < swipeMinDistance * v)
                {
                    isSwipeInfo = SwipeType.Left;
                    return;
                }
                else if (swipeDis.y > swipeMaxDistance * v && Mathf.Abs(swipeDis.x) < swipeMinDistance * h)
                {
                    isSwipeInfo = SwipeType.Up;
                    return;
                }
                else if (swipeDis.y < -swipeMaxDistance * v && Mathf.Abs(swipeDis.x) < swipeMinDistance * h)
                {
                    isSwipeInfo = SwipeType.Down;
                }
            }
        }
    }

}
