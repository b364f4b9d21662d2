/*
 * Works the photo options panel of SnapShotController through its modes: none, live camera and
 * avatars. Tests click named objects and press PhotoBar at a point to set brightness or browse
 * avatars. They hand the current picture to a player, then check the saved PNG and what a second
 * Game over the same folder loads back.
 */
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>Job 18: photos and avatars on the webcam stand-in.</summary>
public class PhotoTests
{
    /// <summary>
    /// A property, not a field, so each access reads CS1.myWC as the current Game has set it.
    /// </summary>
    static SnapShotController Snap => CS1.myWC.mySnapShotController;

    [Fact]
    public void CameraShowsItsLivePictureWithBrightnessAndQuarterTurns()
    {
        using var game = new Game();
        game.Run("click MainOptions");
        Assert.Contains("PhotoPreview (None)", game.Show());
        // After PhotoCamera the sprite's texture changes within 0.1 seconds of waiting, so camera
        // frames are copied in while the panel is open.
        game.Run("click PhotoCamera");
        Texture2D live = Snap.targetRenderer.sprite.texture;
        Color32 before = live.GetPixels32()[0];
        game.Run("wait 0.1");
        Assert.NotEqual(before.r, live.GetPixels32()[0].r);
        game.Run("press PhotoBar 0.5 0.1", "release");
        Assert.Equal(0.72f, Snap.brightnessFactor, 3);
        // Two rotate clicks add two quarter turns, 180 degrees in all. PhotoNone then puts
        // noneSprite back.
        game.Run("click PhotoRotate", "click PhotoRotate");
        Assert.Equal(180f, Snap.targetRenderer.transform.localEulerAngles.z);
        game.Run("click PhotoNone");
        Assert.Same(Snap.noneSprite, Snap.targetRenderer.sprite);
    }

    [Fact]
    public void HoldingTheBarBrowsesTheAvatarsAndAClickGivesOneToAPlayer()
    {
        using var game = new Game();
        // Holding the bar at 0.1 for a second steps curAvatar into 3 to 5, and holding at 0.9 for
        // 0.6 seconds steps it back into 0 to 3. The shown sprite follows curAvatar.
        game.Run("click MainOptions", "click PhotoAvatar", "press PhotoBar 0.5 0.1", "wait 1", "release");
        Assert.InRange(Snap.curAvatar, 3, 5);
        Assert.Same(Snap.spriteAvatars[Snap.curAvatar], Snap.targetRenderer.sprite);
        game.Run("press PhotoBar 0.5 0.9", "wait 0.6", "release");
        Assert.InRange(Snap.curAvatar, 0, 3);
        // PhotoPlayer2 writes to myPlayersDef[1], mode 2 with nAvatar set to curAvatar. The option
        // label numbers avatars from 1.
        game.Run("click PhotoPlayer2");
        Assert.Equal((2, Snap.curAvatar), (CS1.myWC.myPlayersDef[1].mode, CS1.myWC.myPlayersDef[1].nAvatar));
        Assert.Contains("OptPlayer2Photo (Avatar" + (Snap.curAvatar + 1) + ")", game.Show());
    }

    [Fact]
    public void PhotoGivenToAPlayerIsKeptAsPngAndShownAtTheNextStart()
    {
        string folder;
        Color32 pixel;
        using (var game = new Game())
        {
            game.Run("click MainOptions", "click PhotoCamera", "press PhotoBar 0.5 0.1", "release", "click PhotoRotate", "click PhotoPlayer1");
            folder = game.Folder;
            // The picture given to player 1 is saved as PlayerPhoto0.png, numbered from 0.
            // Matching green sums show the player's sprite holds the pixels on screen.
            Assert.True(File.Exists(Path.Combine(folder, "PlayerPhoto0.png")));
            Assert.Contains("OptPlayer1Photo (picture)", game.Show());
            pixel = CS1.myWC.myPlayersDef[0].playersSprite.texture.GetPixels32()[1234];
            Assert.Equal(Snap.targetRenderer.sprite.texture.GetPixels32().Sum(p => (int)p.g), CS1.myWC.myPlayersDef[0].playersSprite.texture.GetPixels32().Sum(p => (int)p.g));
        }
        // A second Game over the same folder must load a 480 by 480 picture with pixel 1234
        // unchanged. It must also mark PhotoPlayer1 as current with "*" and restore the 90-degree
        // rotation from the single rotate click.
        using (var again = new Game("en-US", folder))
        {
            Texture2D photo = CS1.myWC.myPlayersDef[0].playersSprite.texture;
            Assert.Equal((480, 480), (photo.width, photo.height));
            Assert.Equal(pixel, photo.GetPixels32()[1234]);
            again.Run("click MainOptions");
            Assert.Contains("* PhotoPlayer1 (picture)", again.Show());
            Assert.Equal(90f, Snap.cameraRotation);
        }
    }

    [Fact]
    public void WithoutACameraTheMessageShowsAndCameraModeStaysOff()
    {
        using var game = new Game();
        // With an empty device list, PhotoCamera leaves cameraMode at 0 and shows the message
        // instead.
        WebCamTexture.devices = new WebCamDevice[0];
        game.Run("click MainOptions", "click PhotoCamera");
        Assert.Equal(0, Snap.cameraMode);
        Assert.Contains("PhotoComment: No camera found", game.Show());
    }

    [Fact]
    public void KnobFollowsTheModeBrightnessOrAvatar()
    {
        using var game = new Game();
        game.Run("click MainOptions");
        meshAdjustNew knob = Snap.myButton;
        // Mode 0 places the knob at margin (0.03, 0.5), unturned. Mode 1 with brightness 1 moves
        // it to (0.045, 0.4), turned -60 degrees. In mode 2, avatar 3 sets margin y to 0.48.
        Snap.cameraMode = 0;
        Snap.SetButtonPos();
        Assert.Equal((0.03f, 0.5f, 0f), (knob.myMargin.x, knob.myMargin.y, knob.transform.localEulerAngles.z));
        Snap.cameraMode = 1;
        Snap.brightnessFactor = 1;
        Snap.SetButtonPos();
        Assert.Equal((0.045f, 0.4f, -60f), (knob.myMargin.x, knob.myMargin.y, knob.transform.localEulerAngles.z), new Near());
        Snap.cameraMode = 2;
        Snap.curAvatar = 3;
        Snap.SetButtonPos();
        Assert.Equal(0.48f, knob.myMargin.y, 4);
    }

    /// <summary>
    /// Compares the three floats within 1e-4, 1e-4 and 1e-3. GetHashCode is 0 for every tuple, so
    /// only Equals decides, which is all Assert.Equal needs from a comparer.
    /// </summary>
    class Near : System.Collections.Generic.IEqualityComparer<(float, float, float)>
    {
        public bool Equals((float, float, float) a, (float, float, float) b) =>
            System.Math.Abs(a.Item1 - b.Item1) < 1e-4 && System.Math.Abs(a.Item2 - b.Item2) < 1e-4 && System.Math.Abs(a.Item3 - b.Item3) < 1e-3;
        public int GetHashCode((float, float, float) a) => 0;
    }

    [Fact]
    public void CameraCopyAppliesTheBrightness()
    {
        using var game = new Game();
        game.Run("click MainOptions", "click PhotoCamera");
        // Brightness -1 halves the colour channels of the copy and keeps alpha. Pixel 500 of the
        // camera texture and of the copy are compared after one frame, with the expected bytes
        // truncated by the casts.
        Snap.brightnessFactor = -1;
        Host.Frame();
        Color32 source = Snap.webcamTexture.GetPixels32()[500], copy = Snap.targetRenderer.sprite.texture.GetPixels32()[500];
        Assert.Equal(((byte)(source.r * 0.5f), (byte)(source.g * 0.5f), source.a), (copy.r, copy.g, copy.a));
    }

    [Fact]
    public void LoadPictureWithoutAFileGivesNull()
    {
        using var game = new Game();
        // No file was saved for player index 3 in this new folder, so the result is null rather
        // than an exception.
        Assert.Null(Snap.LoadPicture(3));
    }
}
