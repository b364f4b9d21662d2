/*
 * Lets the user pick no image, a live webcam feed or one of several avatar sprites, then assign
 * that choice to a player slot. Start requests webcam permission in a coroutine. Each frame,
 * Update turns a press on the myBarLeft bar into curFactor, which sets the webcam brightness or
 * steps through the avatars. It then calls UpdateReduitCamera, which copies the brightened frame
 * into texture2D, shown through camSprite. Picking a player stores that frame, with rotation and
 * flip baked into its pixels, as a PNG under persistentDataPath, and InitSnapShoot reloads it
 * later. Changes to the mode, the rotation or a player call CS1.myWC.SaveConf.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;
using System.IO;

public class SnapShotController : MonoBehaviour
{
    /// <summary>
    /// Slider value from the last press on myBarLeft, kept in [-1, 1]; in avatar mode its sign
    /// picks the step direction and its size the step speed.
    /// </summary>
    public float curFactor = 0f;
    public float buttonPos;
    public float buttonXYZero = 1f;
    public float buttonXYRatio = 0.9f;
	/// <summary>
	/// These shape the knob path in SetButtonPos: the Y shift per unit of p, the X growth, the base
	/// X margin and the rotation in degrees at p = 1.
	/// </summary>
	public float buttonYFactor = -0.1f;
	public float buttonXSize = 0.03f;
	public float buttonXCenter = 0.03f;
	public float buttonXYRotation = -60f;
    
    public bool cameraFlipY = false;
    public int cameraMode = 0;//0:No 1:Camera 2:Avatar
    /// <summary>
    /// -500 marks the rotation as not yet read; UpdateReduitCamera replaces it with the negated
    /// videoRotationAngle on the first webcam frame.
    /// </summary>
    public float cameraRotation = -500f;
    public float cameraLight = 0f;
    public int nAvatar = 0;
    public float deltaAvatar;

    [Range(-1f, 1f)] // contrôle via l'inspecteur Unity
    public float brightnessFactor = 0f;

    public Sprite[] spriteAvatars;
    public int curAvatar = 0;
    /// <summary>
    /// Countdown until the next avatar step while the bar is held in avatar mode; it is refilled
    /// from maxTimeAvatar after each step.
    /// </summary>
    public float theTimeAvatar = 0f;
    public float maxTimeAvatar = 1f;

    public WebCamTexture webcamTexture;
    public SpriteRenderer targetRenderer;
    public meshAdjustNew targetMeshAdjust;
    /// <summary>
    /// Brightened copy of the webcam frame, shown through camSprite and used as the source for
    /// player photos; it is replaced when the webcam size changes.
    /// </summary>
    private Texture2D texture2D;
    private Sprite camSprite;

    public SpriteRenderer[] playersRenderer;
    public meshAdjustNew[] playersMeshAdjust;

    public RawImage previewRawImage;

    public Sprite noneSprite;
    public Sprite cameraSprite;
    public meshAdjustNew myBarLeft;
    public meshAdjustNew myButton;

    public bool TakePhoto;

    public meshAdjustNew myMeshAdjust;
    public rtlTextAdjust myTextComment;
    public RTLTMPro.RTLTextMeshPro3D myRtlTextComment;

    //Global
    public int iLoop;

    public Sprite imageCamera;
    public GameObject[] playersObj;
    public GameObject[] playersCamera;
    public GameObject[] playersPhoto;
    public meshAdjustNew[] playersAdjust;

    public int thePlayer;

    public Image thePhotoImage;

    void Start()
    {
        // InitSnapShoot reads CS1.myWC.myPlayersDef, so CS1.myWC.Start is called before it.
        CS1.myWC.Start();
        InitSnapShoot();
        // Webcam setup waits for the permission prompt, so it runs as a coroutine; until it
        // finishes, webcamTexture is null and camera mode shows noneSprite.
        StartCoroutine(StartReduitCamera());

        SetButtonPos();
    }

    void OnDestroy()
    {
        if (webcamTexture != null && webcamTexture.isPlaying)
        {
            webcamTexture.Stop();
        }
    }

    /// <summary>
    /// Sets each player's sprite from myPlayersDef: mode 0 gives noneSprite, 1 the saved PNG and 2
    /// the avatar at nAvatar. playersRenderer and playersMeshAdjust must be at least as long as
    /// myPlayersDef. It runs from Start and again once the webcam exists.
    /// </summary>
    public void InitSnapShoot()
    {
        for (int i = 0; i < CS1.myWC.myPlayersDef.Length; i++)
        {
            switch(CS1.myWC.myPlayersDef[i].mode)
            {
                case 0:
                    playersRenderer[i].sprite = noneSprite;
                break;
                case 1:
                    Texture2D loadedTexture = LoadPicture(i);
                    // When no photo has been saved, the player's current sprite is left unchanged.
                    if (loadedTexture != null)
                    {
                        Sprite newSprite = Sprite.Create(loadedTexture, new Rect(0f, 0f, loadedTexture.width, loadedTexture.height), Vector2.one * 0.5f, 100f);
                        playersRenderer[i].sprite = newSprite;
                    }
                break;
                case 2:
                    playersRenderer[i].sprite = spriteAvatars[CS1.myWC.myPlayersDef[i].nAvatar];
                break;
            }

            // IsBoundComputed is cleared after every sprite change, here, in UpdateSnapShoot and
            // in OnClickPlayerIcon, and CS1.myLD.StartUpdate always follows.
            playersMeshAdjust[i].IsBoundComputed = false;
            CS1.myLD.StartUpdate();
        }

        UpdateSnapShoot();
    }

    void Update()
    {
        CS1.myIC.UpdateInput();

        if (CS1.myIC.isPressed)
        { 
            CRect r = new CRect();
            r.Set(myBarLeft.myRect);
            r.SizeFactorXY(1,1);
            if (r.PtInRect(CS1.myIC.mousePointObj))
            {
                // With the defaults buttonXYZero 1 and buttonXYRatio 0.9, a press at r.top gives
                // (0*2-1)*0.9 = -0.9, the middle gives 0 and r.top + Height gives 0.9.
                float y = (CS1.myIC.mousePointObj.y-r.top) / r.Height() *2;
                y = (y-buttonXYZero);

                curFactor = y * buttonXYRatio;
                // The clamp keeps curFactor in [-1, 1] even if buttonXYRatio is set above 1.
                if (curFactor > 1f) {curFactor = 1f;}
                if (curFactor < -1f) {curFactor = -1f;}

                // In camera mode the slider is the brightness itself; CopyTexture applies it to
                // the next frame.
                if (cameraMode == 1)
                {
                    brightnessFactor = curFactor;

                    SetButtonPos();
                }
                else if (cameraMode == 2)
                {
                    // With curFactor 0.5 the timer drops by 2.5 per second, so with maxTimeAvatar
                    // 1 the avatar steps about every 0.4 s. Steps wrap from past the last sprite
                    // back to 0, and from below 0 to the last sprite.
                    theTimeAvatar -= Time.deltaTime * Mathf.Abs(curFactor) *5f;
                    if (theTimeAvatar < 0f)
                    {
                        theTimeAvatar = maxTimeAvatar;
                        curAvatar += (int)Mathf.Sign(curFactor);
                        if (curAvatar >= spriteAvatars.Length) { curAvatar = 0; }
                        if (curAvatar < 0) { curAvatar = spriteAvatars.Length - 1; }
                        SetButtonPos();
                        UpdateSnapShoot();
                    }
                }
            }
        }

        // Saving happens when the press is released over the bar, not on every dragged frame.
        if (CS1.myIC.isUp)
        {
            CRect r = new CRect();
            r.Set(myBarLeft.myRect);
            r.SizeFactorXY(1,1);
            if (r.PtInRect(CS1.myIC.mousePointObj))
            {
                CS1.myWC.SaveConf();
            }
        }

        UpdateReduitCamera();
    }

    public void SetButtonPos()
    {
        float p=0;
        // In avatar mode p spreads the index over [-1, 1]: with 5 avatars, index 0 gives -1, 2
        // gives 0 and 4 gives 1.
        if (cameraMode == 1) {p = brightnessFactor;}
        else if (cameraMode == 2) {p = ((float)curAvatar/(spriteAvatars.Length-1)*2-1);}
        else {p=0;}

        // At p = 1 with the defaults: rot = -60, margin y = 1*-0.1 + 0.5 = 0.4, margin x = (1 -
        // cos 60°)*0.03 + 0.03 = 0.045.
        float rot = p * buttonXYRotation;
        myButton.myMargin.y = p*buttonYFactor + 0.5f;
        float r = (1 - Mathf.Cos(rot * Mathf.PI / 180f)) * buttonXSize + buttonXCenter;
        myButton.myMargin.x = r;
                
        myButton.transform.localEulerAngles = new Vector3(0, 0, rot);
        myButton.ComputeAdjust();
        CS1.myLD.StartUpdate();
    }

    public void UpdateSnapShoot()
    {
        // Camera mode without a webcam falls back to the empty view. Camera mode applies the
        // stored rotation and flip to the renderer, not to the pixels, and avatar mode shows the
        // current avatar upright.
        if (cameraMode == 0 || (cameraMode == 1 && webcamTexture == null))
        {
            targetRenderer.sprite = noneSprite;
            targetRenderer.transform.localEulerAngles = new Vector3(0,0,0);
            targetRenderer.flipY = false;
        }
        else if (cameraMode == 1)
        {
            targetRenderer.sprite = camSprite;
            targetRenderer.transform.localEulerAngles = new Vector3(0,0,cameraRotation);
            targetRenderer.flipY = cameraFlipY;
        }
        else
        {
            targetRenderer.sprite = spriteAvatars[curAvatar];
            targetRenderer.transform.localEulerAngles = new Vector3(0,0,0);
            targetRenderer.flipY = false;
        }

        targetMeshAdjust.IsBoundComputed = false;
        CS1.myLD.StartUpdate();
    }

    public void OnClickArcCercleLeft()
    {
        if (cameraMode == 2)
        {
            // Zeroing the timer makes the next held frame with a nonzero curFactor step the avatar
            // at once, instead of waiting out maxTimeAvatar.
            theTimeAvatar = 0f;
        }
    }

    public void OnClickAvatarMode()
    {
        cameraMode = 2;
        UpdateSnapShoot();
        SetButtonPos();
        CS1.myWC.SaveConf();
    }

    public void OnClickCameraMode()
    {
        // Without a webcam the mode is forced to 0 and the $NoWebCam text is shown instead.
        if(webcamTexture == null)
        {
            cameraMode = 0;
            UpdateSnapShoot();
            SetComment(CS1.myLD.GetLangDico("$NoWebCam"));
            SetButtonPos();
            CS1.myWC.SaveConf();
            return;
        }

        cameraMode = 1;
        UpdateSnapShoot();
        SetButtonPos();
        CS1.myWC.SaveConf();
    }

    public void OnClickNoMode()
    {
        cameraMode = 0;
        SetButtonPos();
        UpdateSnapShoot();
        CS1.myWC.SaveConf();
    }

    public void OnClickButton()
    {
    }

    public void OnClickCamera()
    {
        if (cameraMode == 1)
        {
            // Rotation moves in 90-degree steps and wraps to 0 at 360; starting from a device
            // value of -90 it goes -90, 0, 90, 180, 270, 0.
            cameraRotation+=90;
            if (cameraRotation>=360) {cameraRotation = 0;}
            UpdateSnapShoot();
            CS1.myWC.SaveConf();
        }
    }

    public void OnClickPlayerIcon(int player)
    {
        // The player's slot takes the current mode. Mode 1 then snapshots the webcam and mode 2
        // records curAvatar as nAvatar.
        CS1.myWC.myPlayersDef[player].mode = cameraMode;
        CS1.myWC.myPlayersDef[player].player = player;

        switch(cameraMode)
        {
            case 0:
            playersRenderer[player].sprite = noneSprite;
            break;
            case 1:
            CopyCameraToPlayer(player);
            break;
            case 2:
            CS1.myWC.myPlayersDef[player].nAvatar = curAvatar;
            playersRenderer[player].sprite = spriteAvatars[curAvatar];
            break;
        }

        playersMeshAdjust[player].IsBoundComputed = false;
        CS1.myWC.myOptionController.ResetDisplay();
        CS1.myLD.StartUpdate();
        CS1.myWC.SaveConf();
    }

    void SetComment(string data)
    {
        myTextComment.TextDico = data;
        myRtlTextComment.color = Color.white;
        CS1.myLD.StartUpdate();
    }

    public void SavePicture(int player, Texture2D myTexture)
    {
        byte[] bytes = myTexture.EncodeToPNG();
        // Each player's photo is stored as PlayerPhoto plus the player number plus .png in
        // persistentDataPath, the same name LoadPicture reads.
        string path = Path.Combine(Application.persistentDataPath, "PlayerPhoto"+player.ToString()+".png");
        File.WriteAllBytes(path, bytes);
    }

    public Texture2D LoadPicture(int player)
    {
        string path = Path.Combine(Application.persistentDataPath, "PlayerPhoto"+player.ToString()+".png");
        if (File.Exists(path))
        {
            byte[] bytes = File.ReadAllBytes(path);
            // The 2x2 size is only a placeholder; LoadImage resizes the texture to match the PNG.
            Texture2D loadedTexture = new Texture2D(2, 2);
            loadedTexture.LoadImage(bytes);
            return loadedTexture;
        }
        else
        {
            // A missing file logs a warning and returns null, which InitSnapShoot skips.
            Debug.LogWarning("Photo introuvable: " + path);
            return null;
        }
    }

    IEnumerator StartReduitCamera()
    {
        yield return Application.RequestUserAuthorization(UserAuthorization.WebCam);
        if (Application.HasUserAuthorization(UserAuthorization.WebCam))
        {
            WebCamDevice[] devices = WebCamTexture.devices;
            string camName = null;

            foreach (var device in devices)
            {
                if (device.isFrontFacing)
                {
                    camName = device.name;
                    break;
                }
            }

            // Without a front-facing device the first listed one is used; with no devices at all
            // camName stays null.
            if (camName == null && devices.Length > 0)
                camName = devices[0].name;

            if (camName != null)
            {
                // 480x480 at 30 fps is only a request; the size read right after Play may differ
                // from the frames that arrive, and CopyTexture adjusts to that.
                webcamTexture = new WebCamTexture(camName, 480, 480, 30);
                webcamTexture.Play();

                texture2D = new Texture2D(webcamTexture.width, webcamTexture.height, TextureFormat.RGBA32, false);

                camSprite = Sprite.Create(texture2D, new Rect(0,0, texture2D.width, texture2D.height), new Vector2(0.5f, 0.5f));

                // This runs again now that webcamTexture exists, so camera mode can show
                // camSprite.
                InitSnapShoot();
            }
            else
            {
                SetComment(CS1.myLD.GetLangDico("$NoWebCam"));
            }
        }
    }

    void UpdateReduitCamera()
    {
        if (webcamTexture != null && webcamTexture.isPlaying && webcamTexture.didUpdateThisFrame)
        {
            CopyTexture();
            // After this first frame, rotations set through OnClickCamera are kept instead of
            // being read from the device again.
            if (cameraRotation == -500f)
            {
                cameraRotation = -webcamTexture.videoRotationAngle;
                targetRenderer.transform.localEulerAngles = new Vector3(0,0, cameraRotation);
                cameraFlipY = webcamTexture.videoVerticallyMirrored;
                targetRenderer.flipY = cameraFlipY;  
            }
        }
    }

    void CopyTexture()
    {
        Color32[] pixels = webcamTexture.GetPixels32();
        // Devices give their real size only once frames come, so the copy follows it.
        if (texture2D.width != webcamTexture.width || texture2D.height != webcamTexture.height)
        {
            texture2D = new Texture2D(webcamTexture.width, webcamTexture.height, TextureFormat.RGBA32, false);
            camSprite = Sprite.Create(texture2D, new Rect(0,0, texture2D.width, texture2D.height), new Vector2(0.5f, 0.5f));
            // UpdateSnapShoot runs again so targetRenderer picks up the new camSprite.
            UpdateSnapShoot();
        }
        // brightnessFactor -1 gives 0.5, 0 gives 1 and 1 gives 2; at 0.5, a red of 200 becomes 300
        // and is clamped to 255.
        float factor = (brightnessFactor < 0 ? 1f + brightnessFactor/2 : brightnessFactor + 1);

        for (int i=0;i<pixels.Length;i++)
        {
            Color32 c = pixels[i];
            byte r = (byte)Mathf.Clamp(c.r * factor, 0, 255);
            byte g = (byte)Mathf.Clamp(c.g * factor, 0, 255);
            byte b = (byte)Mathf.Clamp(c.b * factor, 0, 255);
            pixels[i] = new Color32(r, g, b, c.a);
        }

        texture2D.SetPixels32(pixels);
        texture2D.Apply();
    }

    public void CopyCameraToPlayer(int i)
    {
        thePlayer = i;
        // Brightness 0 gives factor 1, so colours are kept as they are, since texture2D already
        // carries the brightness from CopyTexture. The player sprite, the myPlayersDef entry and
        // the PNG all receive this same copy.
        Texture2D source = CopyRotateBrightnessFlipY(texture2D, cameraRotation, 0f, cameraFlipY);
        Sprite newSprite = Sprite.Create(source, new Rect(0f, 0f, source.width, source.height), Vector2.one * 0.5f, 100f);
        if (playersRenderer[thePlayer] != null)
        {
            playersRenderer[thePlayer].sprite = newSprite;
        }
        CS1.myWC.myPlayersDef[thePlayer].playersSprite = newSprite;
        SavePicture(thePlayer, source);
        CS1.myWC.SaveConf();
    }

    public static Texture2D CopyRotateBrightnessFlipY(Texture2D source, float angle, float brightnessFactor, bool flipY)
    {
        // The angle is normalised into [0, 360) and snapped to the nearest quarter turn: -90
        // becomes 270, 100 becomes 90 and 350 becomes 0.
        angle = ((angle % 360) + 360) % 360;
        if (angle > 45 && angle <= 135) angle = 90;
        else if (angle > 135 && angle <= 225) angle = 180;
        else if (angle > 225 && angle <= 315) angle = 270;
        else angle = 0;

        int w = source.width;
        int h = source.height;
        float factor = (brightnessFactor < 0 ? 1f + brightnessFactor/2 : brightnessFactor + 1);

        Color32[] srcPixels = source.GetPixels32();
        Color32[] dstPixels;
        Texture2D result;

        // Crée le bon format selon l'angle (rotation)
        if (angle == 90 || angle == 270)
        {
            // Quarter turns swap width and height; the pixel count stays w*h.
            result = new Texture2D(h, w, source.format, false);
            dstPixels = new Color32[w * h]; // même nombre de pixels
        }
        else
        {
            result = new Texture2D(w, h, source.format, false);
            dstPixels = new Color32[w * h];
        }

        // Parcours pixel par pixel
        for (int y = 0; y < h; y++)
        {
            for (int x = 0; x < w; x++)
            {
                int srcIndex = y * w + x;
                int dstIndex = 0;

                // Applique la rotation
                switch (angle)
                {
                    case 0:
                        dstIndex = y * w + x;
                        break;
                    case 90:
                        // For 90 degrees the result is h wide: with w=4 and h=2, source pixel x=3,
                        // y=0 goes to row 3, column 1, index 3*2+1 = 7.
                        dstIndex = x * h + (h - y - 1);
                        break;
                    case 180:
                        dstIndex = (h - y - 1) * w + (w - x - 1);
                        break;
                    case 270:
                        dstIndex = (w - x - 1) * h + y;
                        break;
                }

                // Applique le flipY en modifiant directement dstIndex
                if (flipY)
                {
                    // The flip uses the result's dimensions, so after a quarter turn it mirrors
                    // rows of the rotated image.
                    int texWidth = result.width;
                    int texHeight = result.height;

                    // Flip vertical
                    int px = dstIndex % texWidth;
                    int py = dstIndex / texWidth;
                    py = texHeight - py - 1;
                    dstIndex = py * texWidth + px;
                }

                // Ajuste la luminosité et place le pixel
                Color32 c = srcPixels[srcIndex];
                byte r = (byte)Mathf.Clamp(c.r * factor, 0, 255);
                byte g = (byte)Mathf.Clamp(c.g * factor, 0, 255);
                byte b = (byte)Mathf.Clamp(c.b * factor, 0, 255);
                dstPixels[dstIndex] = new Color32(r, g, b, c.a);
            }
        }

        result.SetPixels32(dstPixels);
        result.Apply();
        return result;
    }
}
