/*
 * Edits the six player names and tints the name fields that are in play. Start and MixPlayers fill
 * the fields from myPlayersDef and arm a ten-frame guard. OnTogglePlayers writes the fields back
 * and saves, and Update recolors the fields whenever numberPlayers changes. Every save through
 * OnTogglePlayers also resets the seating order to identity.
 */
using UnityEngine;
using RTLTMPro;
using TMPro;

public class PlayersController : MonoBehaviour {
    
    public TMP_InputField myPlayer1;
    public TMP_InputField myPlayer2;
    public TMP_InputField myPlayer3;
    public TMP_InputField myPlayer4;
    public TMP_InputField myPlayer5;
    public TMP_InputField myPlayer6;
    public RTLTextMeshPro3D myActivePlayer1;
    public RTLTextMeshPro3D myActivePlayer2;
    public RTLTextMeshPro3D myActivePlayer3;
    public RTLTextMeshPro3D myActivePlayer4;
    public RTLTextMeshPro3D myActivePlayer5;
    public RTLTextMeshPro3D myActivePlayer6;
    /// <summary>
    /// Frames left during which OnTogglePlayers does nothing; Update counts it down and holds it at
    /// zero.
    /// </summary>
    private int nToggleActive = 10;
    /// <summary>
    /// Starts at -1, so the first Update colors the fields.
    /// </summary>
    private int oldPlayersN = -1;

    void Start()
    {
        CS1.myWC.Start();
        nToggleActive=10;
        myPlayer1.text=CS1.myWC.myPlayersDef[0].name;
        myPlayer2.text=CS1.myWC.myPlayersDef[1].name;
        myPlayer3.text=CS1.myWC.myPlayersDef[2].name;
        myPlayer4.text=CS1.myWC.myPlayersDef[3].name;
        myPlayer5.text=CS1.myWC.myPlayersDef[4].name;
        myPlayer6.text=CS1.myWC.myPlayersDef[5].name;
        CS1.myLD.StartUpdate(true);
        SetActivePlayers();
    }

    void Update()
    {
        nToggleActive--;
        if (nToggleActive<0) {nToggleActive=0;}
 
        if (oldPlayersN!=CS1.myWC.numberPlayers) {
            SetActivePlayers();
            oldPlayersN=CS1.myWC.numberPlayers;
        }
    }

    public void OnTogglePlayers()
    {
        // Calls are dropped until ten frames after Start or MixPlayers last filled the fields from
        // myPlayersDef.
        if (nToggleActive>0) {return;}
        // Seating returns to identity before the names are stored, so seat n again maps to the
        // name typed in field n.
        ResetPlayers();
        CS1.myWC.myPlayersDef[0].name=myPlayer1.text;
        CS1.myWC.myPlayersDef[1].name=myPlayer2.text;
        CS1.myWC.myPlayersDef[2].name=myPlayer3.text;
        CS1.myWC.myPlayersDef[3].name=myPlayer4.text;
        CS1.myWC.myPlayersDef[4].name=myPlayer5.text;
        CS1.myWC.myPlayersDef[5].name=myPlayer6.text;
        CS1.myWC.SaveConf();
    }

    public void ResetPlayers() {
        for (int i=0;i<CS1.myWC.PlayerMix.Length;i++) {CS1.myWC.PlayerMix[i]=i;}
        return;
    }

    public void SetActivePlayers() {
        // Translucent tint for the fields of players who are not in the game.
        Color oldColor=new Color(0.8f,0.65f,0.58f,0.72f);
        // Field n is black when at least n play, as numberPlayers counts on the other screens, so
        // fields 1 and 2 are always black.
        myActivePlayer1.color=(CS1.myWC.numberPlayers>=0)?Color.black:oldColor;
        myActivePlayer2.color=(CS1.myWC.numberPlayers>=0)?Color.black:oldColor;
        myActivePlayer3.color=(CS1.myWC.numberPlayers>=3)?Color.black:oldColor;
        myActivePlayer4.color=(CS1.myWC.numberPlayers>=4)?Color.black:oldColor;
        myActivePlayer5.color=(CS1.myWC.numberPlayers>=5)?Color.black:oldColor;
        myActivePlayer6.color=(CS1.myWC.numberPlayers>=6)?Color.black:oldColor;
    }

    /// <summary>
    /// Redraws each entry until it differs from the earlier ones, giving a permutation of
    /// 0..numberPlayers-1. Seats from numberPlayers to five keep their own index, so four players
    /// could give {3,1,0,2,4,5}. numberPlayers must not exceed the length of PlayerMix.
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
        // Re-arms the guard before the fields are refilled. The fields stay in definition order,
        // because only PlayerMix changes.
        nToggleActive=10;
        myPlayer1.text=CS1.myWC.myPlayersDef[0].name;
        myPlayer2.text=CS1.myWC.myPlayersDef[1].name;
        myPlayer3.text=CS1.myWC.myPlayersDef[2].name;
        myPlayer4.text=CS1.myWC.myPlayersDef[3].name;
        myPlayer5.text=CS1.myWC.myPlayersDef[4].name;
        myPlayer6.text=CS1.myWC.myPlayersDef[5].name;
        CS1.myWC.SaveConf();
        CS1.myLD.StartUpdate(true);
    }
}
