/*
 * Draws one player's badge as either a name frame or a photo with the name above it. SetIcon picks
 * the player definition through PlayerMix and clears oldMode. Update redraws whenever that
 * definition's mode, player or nAvatar differs from the cached copy, then asks CS1.myLD to
 * refresh.
 */
using UnityEngine;
using RTLTMPro;

public class PlayerIconController : MonoBehaviour {
    public meshAdjustNew myObject;
    public meshAdjustNew myPhotoInstant;
    public meshAdjustNew myNameCadre;
    public SpriteRenderer myPhotoInstantSprite;
    public rtlTextAdjust myRtlText;
    public int nplayer;
    public int realplayer;
    public int oldMode;
    public Vector2 myMargin = new Vector2(0.05f, 0.05f);
    public Vector2 mySize = new Vector2(0.5f, 0.5f);
    private int oldPlayer;
    private int oldNAvatar;

    void Start()
    {
        // All three caches start at -1, so the first Update always draws.
        oldMode = -1;
        oldPlayer = -1;
        oldNAvatar = -1;
    }

    void Update()
    {
        if (oldMode != CS1.myWC.myPlayersDef[realplayer].mode || 
            oldPlayer != CS1.myWC.myPlayersDef[realplayer].player || 
            oldNAvatar != CS1.myWC.myPlayersDef[realplayer].nAvatar)
        {
            oldMode = CS1.myWC.myPlayersDef[realplayer].mode;
            oldPlayer = CS1.myWC.myPlayersDef[realplayer].player;
            oldNAvatar = CS1.myWC.myPlayersDef[realplayer].nAvatar;

            myObject.myMargin = myMargin;
            myObject.mySize=mySize;
            // Mode 0 shows only the name frame; any other mode shows the photo.
            myPhotoInstant.gameObject.SetActive(oldMode!=0);
            myNameCadre.gameObject.SetActive(oldMode==0);

            ///////////////////////// RTLT Texte
            myRtlText.TextDico=CS1.myWC.myPlayersDef[realplayer].name;
            if (oldMode==0) {
                myRtlText.myMargin = new Vector2(0.5f,0.5f);
                myRtlText.mySize = new Vector2(1f,0.2f);


                myNameCadre.myMargin = new Vector2(0.5f,0.5f);
                myNameCadre.mySize =new Vector2(1f,1f);

                myRtlText.TextDico=CS1.myWC.myPlayersDef[realplayer].name;
            } else {
                myRtlText.myMargin = new Vector2(0.5f,0.9f);
                myRtlText.mySize = new Vector2(1f,0.2f);

                myPhotoInstant.myMargin = new Vector2(0.5f,0.4f);
                myPhotoInstant.mySize =new Vector2(1f,0.8f);

                // Mode 1 uses the player's own sprite. Any other nonzero mode indexes
                // spriteAvatars by nAvatar, so nAvatar must be a valid index there.
                myPhotoInstantSprite.sprite=(oldMode==1)?CS1.myWC.myPlayersDef[realplayer].playersSprite:CS1.myWC.mySnapShotController.spriteAvatars[oldNAvatar];
                myPhotoInstant.IsBoundComputed=false;
            }
            CS1.myLD.StartUpdate(false);
        }
    }
    /// <summary>
    /// Clearing oldMode makes the next Update redraw even when the new player's settings equal the
    /// previous player's.
    /// </summary>
    public void SetIcon(int nPlayerDef) {
        nplayer=nPlayerDef;
        realplayer=CS1.myWC.PlayerMix[nPlayerDef];
        oldMode=-1;
    }
}
