/*
 * Button handlers for a menu panel. OnParam picks the next window based on the language, and
 * OnPlay starts a question round. OnSetTimeProposal shows either the time-limit or the
 * proposal-limit setting to match the play mode.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;

public class MotDePasse : MonoBehaviour
{
	public GameObject myTimeLimited;
    public GameObject myProposalLimited;
    private bool IsToggleActive = true;

    public void StartIt()
    {
        IsToggleActive = false;
    }
    // Update is called once per frame
    void Update()
    {
        
    }
    
    public void OnParam()
    {
        // Language 0 opens the MotPasse window; any other language goes straight to Score.
        if(CS1.myWC.theLang==0) CS1.myWC.SetWindow(WindowsController.TypeWindows.MotPasse);
        else CS1.myWC.SetWindow(WindowsController.TypeWindows.Score);
    }
    public void OnPlay()
    {
        CS1.myWC.SetWindow(WindowsController.TypeWindows.Question);
        CS1.myWC.Teamlast=false;
        CS1.myWC.myQuestions.Start();
        // The second argument is true for every play mode except Simultaneously.
        CS1.myWC.myQuestions.InitRound(CS1.myWC.numberPlayers, CS1.myWC.playMode != WindowsController.allModes.Simultaneously);
        // When NextRound returns false, FirstInit is skipped, although the Question window has
        // already been set.
        if (!CS1.myWC.myQuestions.NextRound()) return;
        CS1.myWC.myQuestions.FirstInit();
    }
    public void OnSetTimeProposal()
    {
        // Exactly one of the two objects is active at a time.
        myTimeLimited.SetActive(CS1.myWC.playMode!=WindowsController.allModes.TotalProposal);
        myProposalLimited.SetActive(CS1.myWC.playMode==WindowsController.allModes.TotalProposal);
    }
}
