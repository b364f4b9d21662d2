/*
 * Publishes this component and the components found on four inspector-assigned GameObjects in
 * static fields of CS1, so other scripts can reach them. It also turns off touch-to-mouse
 * simulation on mobile and clears the dialog and redraw flags. mainAdjust and meshAdjustNew poll
 * DoRedrawAll through CS1.myS1 every frame, so it must run before they first read it.
 */
using TMPro;
using UnityEngine;

public class Sudoku1 : MonoBehaviour
{
    private bool IsStarted;
    /// <summary>
    /// While true, every mainAdjust and meshAdjustNew recomputes its layout in its Update; Start
    /// resets it to false.
    /// </summary>
    public bool DoRedrawAll;
    public bool DoRedrawAll1;
    public bool DoRedrawAll2;
    public bool IsShowMainParameters;
    public DropDownControlNew.myParam theParamActivated;
    public bool IsOneDone;
    public GameObject theGameObject;
    public GameObject theLangDico;
    public GameObject theInputController;
    public GameObject theDico;

    public void Start()
    {
        // Sécurité si Start est appelé plusieurs fois (ex : objet désactivé/activé)
        if (IsStarted) return;
        IsStarted = true;

        // Assigned before the component lookups so that any script reading CS1.myS1 gets this
        // instance.
        CS1.myS1 = this;

        // 1. Récupérer les scripts sur les GameObjects référencés
        CS1.myWC = theGameObject.GetComponent<WindowsController>();
        CS1.myLD = theLangDico.GetComponent<LangDico>();
        CS1.myIC = theInputController.GetComponent<InputController>();
        CS1.myDW = theDico.GetComponent<DisplayWords>();

        // 2. Désactiver la simulation de la souris par les tactiles sur mobile
        if (Application.platform == RuntimePlatform.Android || Application.platform == RuntimePlatform.IPhonePlayer)
        {
            // With simulation off, touches no longer raise mouse events on Android and iOS.
            Input.simulateMouseWithTouches = false;
        }

        // 3. Initialiser les variables de flag
        CS1.IsDialogRunning = false;
        DoRedrawAll = false;
        DoRedrawAll1 = false;
        DoRedrawAll2 = false;
    }

    void Update()
    {
    }

    bool FirstRedrawAllDone = true;
    public int oldLang = -1;

    void OnApplicationQuit()
    {
    }
    public void DoApplicationQuit()
    {
            // Application.Quit has no effect when running inside the Unity editor.
            Application.Quit ();
    }
    public void OnMouseMove(int nFlags, CPoint myPt)
    {
    }
    public void OnLButtonUp(int nFlags, CPoint myPt)
    {
    }
    public void OnLButtonDown(int nFlags, CPoint myPt)
    {
    }
    public void OnKeyDown(int nChar, uint nRepCnt, int nFlags)
    {
    }
}
