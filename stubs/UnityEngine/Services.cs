// Stand-in for Unity's services: Screen, Input (fed by the host), Camera, Resources, Application,
// Debug, the speaker (AudioSource), sprites and their renderer, Texture2D with real PNG (through
// BigGustave), the webcam device, an empty SceneManager (UnityEngine.SceneManagement) and an empty
// EventSystem (UnityEngine.EventSystems), which give the scripts' using lines their namespaces.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;

namespace UnityEngine
{
    public enum KeyCode { LeftControl, RightControl, LeftShift, RightShift }
    public enum TouchPhase { Began, Stationary, Ended }
    public enum RuntimePlatform { LinuxPlayer, Android, IPhonePlayer }
    public enum UserAuthorization { WebCam = 1 }
    public enum TextureFormat { RGBA32 = 4 }
    public enum SystemLanguage
    {
        Belarusian, Dutch, English, French, German, Italian, Moldavian, Polish, Portuguese,
        Russian, Spanish, Ukrainian, Unknown
    }

    public static class Screen
    {
        public static int width { get; set; }
        public static int height { get; set; }
    }

    public struct Touch
    {
        public Vector2 position;
        public TouchPhase phase;
    }

    /// <summary>Input as the host sets it between frames; Down and Up hold for the frame the state changed.</summary>
    public static class Input
    {
        static readonly bool[] held = new bool[3], before = new bool[3], down = new bool[3], up = new bool[3];
        static readonly HashSet<KeyCode> keys = new HashSet<KeyCode>();
        static float wheel;
        public static Vector3 mousePosition { get; set; }
        public static string inputString { get; set; } = "";
        public static Touch[] touches { get; set; } = new Touch[0];
        public static bool simulateMouseWithTouches { get; set; } = true;

        public static void SetMouseButton(int button, bool pressed) => held[button] = pressed;
        public static void SetKey(KeyCode key, bool pressed) { if (pressed) keys.Add(key); else keys.Remove(key); }
        public static void Scroll(float amount) => wheel += amount;

        public static bool GetMouseButton(int button) => held[button];
        public static bool GetMouseButtonDown(int button) => down[button];
        public static bool GetMouseButtonUp(int button) => up[button];
        public static bool GetKey(KeyCode key) => keys.Contains(key);
        /// <summary>
        /// Every axis but Mouse ScrollWheel gives 0 in this stub, while Unity reads its axes from
        /// the project's input settings.
        /// </summary>
        public static float GetAxis(string axis) => axis == "Mouse ScrollWheel" ? wheel : 0f;

        internal static void BeginFrame()
        {
            for (int i = 0; i < 3; i++) { down[i] = held[i] && !before[i]; up[i] = !held[i] && before[i]; }
        }
        internal static void EndFrame()
        {
            Array.Copy(held, before, 3);
            inputString = "";
            wheel = 0;
        }
        internal static void Reset()
        {
            Array.Clear(held, 0, 3); Array.Clear(before, 0, 3); Array.Clear(down, 0, 3); Array.Clear(up, 0, 3);
            keys.Clear(); wheel = 0; inputString = ""; touches = new Touch[0]; mousePosition = Vector3.zero;
        }
    }

    /// <summary>An orthographic camera: the screen rectangle maps onto its view.</summary>
    public class Camera : Behaviour
    {
        internal static readonly List<Camera> all = new List<Camera>();
        public float orthographicSize = 5f;
        public Camera() { all.Add(this); }
        /// <summary>
        /// The first live, enabled and active camera is taken whatever its tag, whereas Unity gives
        /// the first enabled camera tagged MainCamera.
        /// </summary>
        public static Camera main => all.FirstOrDefault(c => !c.m_Destroyed && c.enabled && c.gameObject.activeInHierarchy);
        public float aspect => (float)Screen.width / Screen.height;

        /// <summary>
        /// Rotation and the projection setting are ignored: the mapping is always orthographic
        /// around the camera's position, where Unity applies the camera's full projection.
        /// </summary>
        public Vector3 ScreenToWorldPoint(Vector3 p)
        {
            Vector3 c = transform.position;
            return new Vector3(c.x + (p.x / Screen.width - 0.5f) * 2 * orthographicSize * aspect,
                               c.y + (p.y / Screen.height - 0.5f) * 2 * orthographicSize, c.z + p.z);
        }
        public Vector3 WorldToScreenPoint(Vector3 p)
        {
            Vector3 c = transform.position;
            return new Vector3(((p.x - c.x) / (2 * orthographicSize * aspect) + 0.5f) * Screen.width,
                               ((p.y - c.y) / (2 * orthographicSize) + 0.5f) * Screen.height, p.z - c.z);
        }
    }

    public class TextAsset : Object
    {
        public TextAsset(string text) { this.text = text; }
        public string text { get; }
    }

    public static class Resources
    {
        /// <summary>Resources/NAME.* beside the program, as a TextAsset; null when there is none.</summary>
        public static T Load<T>(string path) where T : Object => Load(path) as T;
        /// <summary>
        /// Only files in a Resources folder beside the program are read, and the first match comes
        /// back as a TextAsset whatever T is, while Unity loads built-in assets of every type.
        /// </summary>
        public static Object Load(string path)
        {
            string dir = Path.Combine(AppContext.BaseDirectory, "Resources", Path.GetDirectoryName(path) ?? "");
            if (!Directory.Exists(dir)) return null;
            string file = Directory.GetFiles(dir).FirstOrDefault(f => Path.GetFileNameWithoutExtension(f) == Path.GetFileName(path));
            return file == null ? null : new TextAsset(File.ReadAllText(file)) { name = Path.GetFileName(path) };
        }
    }

    public static class Application
    {
        static string dataPath;
        /// <summary>The host's folder: set here, or by the environment variable GAME_DATA_PATH.</summary>
        public static string persistentDataPath
        {
            get
            {
                string path = dataPath ?? Environment.GetEnvironmentVariable("GAME_DATA_PATH")
                    ?? Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "WordGame");
                Directory.CreateDirectory(path);
                return path;
            }
            set => dataPath = value;
        }
        /// <summary>
        /// Always LinuxPlayer here, whatever the machine; Unity reports the platform actually
        /// running.
        /// </summary>
        public static RuntimePlatform platform => RuntimePlatform.LinuxPlayer;
        public static SystemLanguage systemLanguage
        {
            get
            {
                switch (CultureInfo.CurrentCulture.TwoLetterISOLanguageName)
                {
                    case "en": return SystemLanguage.English;
                    case "fr": return SystemLanguage.French;
                    case "es": return SystemLanguage.Spanish;
                    case "it": return SystemLanguage.Italian;
                    case "de": return SystemLanguage.German;
                    case "pt": return SystemLanguage.Portuguese;
                    case "nl": return SystemLanguage.Dutch;
                    case "pl": return SystemLanguage.Polish;
                    case "ru": return SystemLanguage.Russian;
                    case "uk": return SystemLanguage.Ukrainian;
                    case "be": return SystemLanguage.Belarusian;
                    default: return SystemLanguage.Unknown;
                }
            }
        }
        public static void Quit() { Host.QuitRequested = true; Host.Quit(); }
        /// <summary>
        /// The link is printed, not opened in a browser as Unity does.
        /// </summary>
        public static void OpenURL(string url) => Console.WriteLine("open link: " + url);
        /// <summary>
        /// Permission is never asked: the request finishes at once and HasUserAuthorization is
        /// always true, where Unity asks the user on a device.
        /// </summary>
        public static AsyncOperation RequestUserAuthorization(UserAuthorization mode) => new AsyncOperation();
        public static bool HasUserAuthorization(UserAuthorization mode) => true;
    }

    public static class Debug
    {
        public static void Log(object message) => Console.Error.WriteLine(message);
        public static void LogWarning(object message) => Console.Error.WriteLine("warning: " + message);
    }

    public class AudioClip : Object
    {
        /// <summary>
        /// Only the name is kept; the length, channel count and frequency that Unity uses to
        /// allocate sample data are ignored.
        /// </summary>
        public static AudioClip Create(string name, int lengthSamples, int channels, int frequency, bool stream) => new AudioClip { name = name };
    }

    /// <summary>The speaker: playing a clip prints its name.</summary>
    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        /// <summary>
        /// The clip's name is printed and no sound is made.
        /// </summary>
        public void Play() => Console.WriteLine("sound: " + (clip == null ? "(none)" : clip.name));
    }

    public static class AudioListener
    {
        public static float volume { get; set; } = 1f;
    }

    public class Texture : Object
    {
        public virtual int width { get; protected set; }
        public virtual int height { get; protected set; }
    }

    public class Texture2D : Texture
    {
        Color32[] pixels;
        public TextureFormat format { get; private set; }
        public Texture2D(int width, int height) : this(width, height, TextureFormat.RGBA32, true) { }
        public Texture2D(int width, int height, TextureFormat format, bool mipChain)
        {
            this.width = width; this.height = height; this.format = format;
            pixels = new Color32[width * height];
        }
        public Color32[] GetPixels32() => (Color32[])pixels.Clone();
        public void SetPixels32(Color32[] colors)
        {
            if (colors.Length != width * height) throw new ArgumentException("SetPixels32 called with invalid number of pixels in the array");
            pixels = (Color32[])colors.Clone();
        }
        /// <summary>
        /// Empty here, since pixels are read back directly from the array; in Unity, Apply uploads
        /// the changes to the graphics card.
        /// </summary>
        public void Apply() { }

        /// <summary>Reads a PNG; rows run from the bottom up, as in Unity.</summary>
        public bool LoadImage(byte[] data)
        {
            BigGustave.Png png;
            try { png = BigGustave.Png.Open(data); } catch (Exception) { return false; }
            width = png.Width; height = png.Height;
            pixels = new Color32[width * height];
            for (int y = 0; y < height; y++)
                for (int x = 0; x < width; x++)
                {
                    BigGustave.Pixel p = png.GetPixel(x, height - 1 - y);
                    pixels[y * width + x] = new Color32(p.R, p.G, p.B, p.A);
                }
            return true;
        }
        public byte[] EncodeToPNG()
        {
            var builder = BigGustave.PngBuilder.Create(width, height, true);
            for (int y = 0; y < height; y++)
                for (int x = 0; x < width; x++)
                {
                    Color32 c = pixels[y * width + x];
                    builder.SetPixel(new BigGustave.Pixel(c.r, c.g, c.b, c.a, false), x, height - 1 - y);
                }
            using (var stream = new MemoryStream())
            {
                builder.Save(stream);
                return stream.ToArray();
            }
        }
    }

    public struct WebCamDevice
    {
        public string name { get; set; }
        public bool isFrontFacing { get; set; }
    }

    /// <summary>The camera device: a picture that changes with time, a new frame every frame while playing;
    /// like a device, it reports 16 by 16 until its first frame after Play has come.</summary>
    public class WebCamTexture : Texture
    {
        public static WebCamDevice[] devices { get; set; } = { new WebCamDevice { name = "Front camera", isFrontFacing = true } };
        public bool isPlaying { get; private set; }
        public int videoRotationAngle => 0;
        public bool videoVerticallyMirrored => false;
        public bool didUpdateThisFrame => isPlaying && Time.frameCount > myPlayFrame;
        public override int width => Time.frameCount > myPlayFrame ? myWidth : 16;
        public override int height => Time.frameCount > myPlayFrame ? myHeight : 16;
        readonly int myWidth, myHeight;
        int myPlayFrame = int.MaxValue;

        /// <summary>
        /// deviceName and requestedFPS are ignored, and the frames are a generated gradient, not a
        /// camera picture.
        /// </summary>
        public WebCamTexture(string deviceName, int requestedWidth, int requestedHeight, int requestedFPS)
        {
            myWidth = requestedWidth; myHeight = requestedHeight;
        }
        public void Play() { isPlaying = true; myPlayFrame = Time.frameCount; }
        public void Stop() => isPlaying = false;
        public Color32[] GetPixels32()
        {
            var result = new Color32[width * height];
            int shift = Time.frameCount * 4;
            for (int y = 0; y < height; y++)
                for (int x = 0; x < width; x++)
                    result[y * width + x] = new Color32((byte)(x + shift), (byte)(y * 255 / Math.Max(1, height - 1)), (byte)(128 + (x + y) / 4), 255);
            return result;
        }
    }

    public class Sprite : Object
    {
        public Texture2D texture { get; private set; }
        public float pixelsPerUnit { get; private set; }
        public Bounds bounds { get; private set; }

        public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot, float pixelsPerUnit = 100f)
        {
            Vector3 size = new Vector3(rect.width / pixelsPerUnit, rect.height / pixelsPerUnit, 0);
            Vector3 center = new Vector3((0.5f - pivot.x) * size.x, (0.5f - pivot.y) * size.y, 0);
            return new Sprite { texture = texture, pixelsPerUnit = pixelsPerUnit, bounds = new Bounds(center, size) };
        }
    }

    public class Renderer : Component
    {
        public virtual Bounds bounds => new Bounds(transform.position, Vector3.zero);
    }

    public class SpriteRenderer : Renderer
    {
        public Sprite sprite;
        public Color color = Color.white;
        public bool flipY;

        /// <summary>The sprite's bounds scaled by the lossy scale around the object's position (no rotation).</summary>
        public override Bounds bounds
        {
            get
            {
                if (sprite == null) return new Bounds(transform.position, Vector3.zero);
                Vector3 s = transform.lossyScale, c = sprite.bounds.center, size = sprite.bounds.size;
                var scaled = new Vector3(Math.Abs(size.x * s.x), Math.Abs(size.y * s.y), Math.Abs(size.z * s.z));
                return new Bounds(transform.position + Vector3.Scale(c, s), scaled);
            }
        }
    }

    public static class RectTransformUtility
    {
        /// <summary>The scripts pass a world point: it is tested against the rect's world rectangle.</summary>
        public static bool RectangleContainsScreenPoint(RectTransform rect, Vector2 point)
        {
            if (rect == null) return false;
            Vector3 s = rect.lossyScale, p = rect.position;
            float hw = Math.Abs(rect.sizeDelta.x * s.x) / 2, hh = Math.Abs(rect.sizeDelta.y * s.y) / 2;
            return point.x >= p.x - hw && point.x <= p.x + hw && point.y >= p.y - hh && point.y <= p.y + hh;
        }
    }
}

namespace UnityEngine.SceneManagement
{
    public static class SceneManager { }
}

namespace UnityEngine.EventSystems
{
    public class EventSystem : MonoBehaviour { }
}
