/*
 * Shows an icon for each seated player on the options screen and shuffles the seating order.
 * Update redraws the icons whenever CS1.myWC.numberPlayers differs from oldNPlayers. Setting
 * oldNPlayers to -1 forces that redraw on the next frame.
 */
using UnityEngine;
using TMPro;

public class OptionController : MonoBehaviour {
    
    public int     oldNPlayers = -1;
    public PlayerIconController myPlayer1;
    public PlayerIconController myPlayer2;
    public PlayerIconController myPlayer3;
    public PlayerIconController myPlayer4;
    public PlayerIconController myPlayer5;
    public PlayerIconController myPlayer6;

    void Start() {
        CS1.myWC.Start();
    }

    void Update() {
        if (oldNPlayers!=CS1.myWC.numberPlayers) {
            oldNPlayers=CS1.myWC.numberPlayers;
            // Icons 1 and 2 share the same test, so both appear together once more than one player
            // is set.
            myPlayer1.gameObject.SetActive(CS1.myWC.numberPlayers>1);
            myPlayer2.gameObject.SetActive(CS1.myWC.numberPlayers>1);
            myPlayer3.gameObject.SetActive(CS1.myWC.numberPlayers>2);
            myPlayer4.gameObject.SetActive(CS1.myWC.numberPlayers>3);
            myPlayer5.gameObject.SetActive(CS1.myWC.numberPlayers>4);
            myPlayer6.gameObject.SetActive(CS1.myWC.numberPlayers>5);
            // SetIcon maps seat n through PlayerMix[n], so these calls make the icons follow a new
            // shuffle.
            myPlayer1.SetIcon(0);
            myPlayer2.SetIcon(1);
            myPlayer3.SetIcon(2);
            myPlayer4.SetIcon(3);
            myPlayer5.SetIcon(4);
            myPlayer6.SetIcon(5);
            CS1.myLD.StartUpdate(true);
        }
    }

    public void ResetDisplay() {
        oldNPlayers=-1;
    }

    public void ResetPlayers() {
        for (int i=0;i<CS1.myWC.PlayerMix.Length;i++) {CS1.myWC.PlayerMix[i]=i;}
        return;
    }

    /// <summary>
    /// Builds a permutation of 0..numberPlayers-1 by redrawing each entry until it differs from
    /// every earlier one. With three players, PlayerMix could become {2,0,1,3,4,5}: seats from
    /// numberPlayers up to five keep their own index.
    /// </summary>
    public void MixPlayers() {
        int[] mix = new int[CS1.myWC.numberPlayers];
        for (int i=0;i<mix.Length;i++) {
            bool IsDone=false;
            while(!IsDone) {
                mix[i]=Random.Range(0, mix.Length);
                if (mix[i]==mix.Length) {mix[i]=mix.Length-1;}
                IsDone=true;
                for (int j=0; j<i; j++) {
                    if (mix[i]==mix[j]) {IsDone=false;}
                }
            }
        }
        for (int i=0;i<mix.Length;i++) {CS1.myWC.PlayerMix[i]=mix[i];}
        for (int i=mix.Length;i<6;i++) {CS1.myWC.PlayerMix[i]=i;}
        // Forces Update to redraw with the new mapping.
        oldNPlayers=-1;
        CS1.myWC.SaveConf();
    }
    
}
