// Stand-in for Unity's runtime statics (Time, Screen, Input, GUI, Debug, Application, Resources) and its
// value types and enums: only the members that src/ and example/ call, doing real arithmetic.
using System;
using System.Globalization;
using System.IO;
using System.IO.Compression;

namespace UnityEngine
{
    public static class Time
    {
        internal static double timeValue;
        static float _timeScale = 1;
        public static float timeScale { get { return _timeScale; } set { _timeScale = value; } }
        public static int captureFramerate { get; set; }
        public static float deltaTime { get; private set; }
        public static float time { get { return (float)timeValue; } }
        public static int frameCount { get; private set; }
        public static float realtimeSinceStartup { get; private set; }

        // The fixed step of a frame when no capture frame rate is set (player setting "step", seconds).
        internal static float UnscaledStep
        {
            get
            {
                if (captureFramerate > 0) return 1f / captureFramerate;
                return float.Parse(Engine.Setting("step", "0.0333333"), CultureInfo.InvariantCulture);
            }
        }

        /// <summary>
        /// Every frame advances by the fixed step, and realtimeSinceStartup grows by that same step
        /// rather than by wall-clock time; Unity measures real frame time unless captureFramerate
        /// is set.
        /// </summary>
        internal static void Advance()
        {
            float step = UnscaledStep;
            frameCount++;
            deltaTime = timeScale * step;
            timeValue += deltaTime;
            realtimeSinceStartup += step;
        }

        internal static void Reset()
        {
            timeValue = 0; _timeScale = 1; captureFramerate = 0; deltaTime = 0; frameCount = 0; realtimeSinceStartup = 0;
        }
    }

    public static class Screen
    {
        public static int width { get; private set; } = 540;
        public static int height { get; private set; } = 960;
        public static ScreenOrientation orientation { get; set; }
        public static bool showCursor { get; set; } = true;
        /// <summary>
        /// The fullscreen argument is ignored here; Unity applies it to the window mode.
        /// </summary>
        public static void SetResolution(int width, int height, bool fullscreen)
        {
            Screen.width = width;
            Screen.height = height;
        }
        internal static void Reset() { width = 540; height = 960; orientation = ScreenOrientation.Unknown; showCursor = true; }
    }

    public static class Input
    {
        public static bool GetKeyDown(KeyCode key) { return Engine.keys.Contains(key); }
    }

    public static class GUI
    {
        /// <summary>
        /// Nothing is drawn here, and the result is true only when the button's text is in the
        /// engine's set of pressed buttons; Unity draws the button and returns true when it is
        /// clicked.
        /// </summary>
        public static bool Button(Rect position, string text) { return Engine.buttons.Contains(text); }
    }

    public static class Debug
    {
        public static void Log(object message) { Engine.Print("Log: " + message); }
        public static void LogWarning(object message) { Engine.Print("Warning: " + message); }
        public static void LogError(object message) { Engine.Print("Error: " + message); }
    }

    public static class Application
    {
        static string screenshot;

        public static string streamingAssetsPath
        {
            get { return Engine.Setting("streamingAssetsPath", Path.Combine(AppContext.BaseDirectory, "StreamingAssets")); }
        }
        public static string persistentDataPath
        {
            // Unity creates the folder; so does the stand-in, where it hands the path out.
            get { return Directory.CreateDirectory(Engine.Setting("persistentDataPath", Path.Combine(Environment.CurrentDirectory, "PersistentData"))).ToString(); }
        }
        public static void LoadLevel(string name) { Engine.RequestLoad(name); }
        public static AsyncOperation LoadLevelAsync(string name) { return Engine.RequestLoadAsync(name); }
        public static void CaptureScreenshot(string filename) { screenshot = filename; }

        // Writes the requested screenshot at the end of the frame: a blank PNG of the screen's size.
        internal static void FinishFrame()
        {
            if (screenshot == null) return;
            string path = Path.Combine(persistentDataPath, screenshot);
            screenshot = null;
            File.WriteAllBytes(path, BlankPng(Screen.width, Screen.height));
        }

        static byte[] BlankPng(int width, int height)
        {
            var png = new MemoryStream();
            png.Write(new byte[] { 137, 80, 78, 71, 13, 10, 26, 10 }, 0, 8);
            var header = new MemoryStream();
            WriteInt(header, width); WriteInt(header, height);
            header.Write(new byte[] { 8, 2, 0, 0, 0 }, 0, 5);
            Chunk(png, "IHDR", header.ToArray());
            var pixels = new MemoryStream();
            using (var z = new ZLibStream(pixels, CompressionLevel.Optimal, true))
                z.Write(new byte[(width * 3 + 1) * height], 0, (width * 3 + 1) * height);
            Chunk(png, "IDAT", pixels.ToArray());
            Chunk(png, "IEND", new byte[0]);
            return png.ToArray();
        }

        static void WriteInt(Stream s, int v)
        {
            s.WriteByte((byte)(v >> 24)); s.WriteByte((byte)(v >> 16)); s.WriteByte((byte)(v >> 8)); s.WriteByte((byte)v);
        }

        static void Chunk(Stream s, string type, byte[] data)
        {
            WriteInt(s, data.Length);
            var body = new byte[4 + data.Length];
            for (int i = 0; i < 4; i++) body[i] = (byte)type[i];
            data.CopyTo(body, 4);
            s.Write(body, 0, body.Length);
            uint crc = 0xffffffff;
            foreach (byte b in body)
            {
                crc ^= b;
                for (int k = 0; k < 8; k++) crc = (crc & 1) != 0 ? (crc >> 1) ^ 0xedb88320 : crc >> 1;
            }
            WriteInt(s, (int)~crc);
        }
    }

    public static class Resources
    {
        /// <summary>
        /// The body is empty here; Unity frees the asset's memory.
        /// </summary>
        public static void UnloadAsset(Object assetToUnload) { }
        /// <summary>
        /// This finishes at once with isDone true and progress 1; Unity's unload runs
        /// asynchronously over later frames.
        /// </summary>
        public static AsyncOperation UnloadUnusedAssets() { return new AsyncOperation { isDone = true, progress = 1 }; }
    }

    public class AsyncOperation
    {
        internal string sceneName;
        public bool isDone { get; internal set; }
        public float progress { get; internal set; }
    }

    public sealed class WaitForSeconds
    {
        internal readonly float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    public sealed class WaitForEndOfFrame { }

    public static class Mathf
    {
        public static float Abs(float f) { return Math.Abs(f); }
        public static float Clamp(float value, float min, float max) { return value < min ? min : value > max ? max : value; }
        public static int Clamp(int value, int min, int max) { return value < min ? min : value > max ? max : value; }
        public static float Clamp01(float value) { return Clamp(value, 0, 1); }
        public static int FloorToInt(float f) { return (int)Math.Floor(f); }
        public static int CeilToInt(float f) { return (int)Math.Ceiling(f); }
        public static int RoundToInt(float f) { return (int)Math.Round(f); }
    }

    public static class Random
    {
        static readonly System.Random random = new System.Random();
        public static int Range(int min, int max) { return min >= max ? min : random.Next(min, max); }
    }

    public struct Vector2
    {
        public float x, y;
        public Vector2(float x, float y) { this.x = x; this.y = y; }
        public static Vector2 zero { get { return new Vector2(0, 0); } }
        public static Vector2 one { get { return new Vector2(1, 1); } }
        public override string ToString() { return string.Format(CultureInfo.InvariantCulture, "({0:F3}, {1:F3})", x, y); }
    }

    public struct Vector3
    {
        public float x, y, z;
        public Vector3(float x, float y, float z) { this.x = x; this.y = y; this.z = z; }
        public static Vector3 zero { get { return new Vector3(0, 0, 0); } }
        public static Vector3 one { get { return new Vector3(1, 1, 1); } }
        public static Vector3 operator +(Vector3 a, Vector3 b) { return new Vector3(a.x + b.x, a.y + b.y, a.z + b.z); }
        public static Vector3 operator -(Vector3 a, Vector3 b) { return new Vector3(a.x - b.x, a.y - b.y, a.z - b.z); }
        public static Vector3 operator *(Vector3 a, float d) { return new Vector3(a.x * d, a.y * d, a.z * d); }
        public static float Distance(Vector3 a, Vector3 b)
        {
            Vector3 d = a - b;
            return (float)Math.Sqrt(d.x * d.x + d.y * d.y + d.z * d.z);
        }

        // Critically damped spring towards the target over about smoothTime seconds, on Time.deltaTime.
        public static Vector3 SmoothDamp(Vector3 current, Vector3 target, ref Vector3 currentVelocity, float smoothTime)
        {
            float dt = Time.deltaTime;
            smoothTime = Math.Max(0.0001f, smoothTime);
            float omega = 2f / smoothTime;
            float x = omega * dt;
            float exp = 1f / (1f + x + 0.48f * x * x + 0.235f * x * x * x);
            Vector3 change = current - target;
            Vector3 temp = (currentVelocity + change * omega) * dt;
            currentVelocity = (currentVelocity - temp * omega) * exp;
            Vector3 output = target + (change + temp) * exp;
            Vector3 toTarget = target - current, past = output - target;
            if (toTarget.x * past.x + toTarget.y * past.y + toTarget.z * past.z > 0)
            {
                output = target;
                currentVelocity = dt > 0 ? (output - target) * (1f / dt) : zero;
            }
            return output;
        }
        public override string ToString() { return string.Format(CultureInfo.InvariantCulture, "({0:F1}, {1:F1}, {2:F1})", x, y, z); }
    }

    public struct Quaternion
    {
        public float x, y, z, w;
        public Quaternion(float x, float y, float z, float w) { this.x = x; this.y = y; this.z = z; this.w = w; }
        public static Quaternion identity { get { return new Quaternion(0, 0, 0, 1); } }
    }

    public struct Rect
    {
        public float x, y, width, height;
        public Rect(float x, float y, float width, float height) { this.x = x; this.y = y; this.width = width; this.height = height; }
        public override string ToString() { return string.Format(CultureInfo.InvariantCulture, "(x:{0:F3}, y:{1:F3}, width:{2:F3}, height:{3:F3})", x, y, width, height); }
    }

    public struct Color
    {
        public float r, g, b, a;
        public Color(float r, float g, float b, float a = 1) { this.r = r; this.g = g; this.b = b; this.a = a; }
        public static Color red { get { return new Color(1, 0, 0); } }
        public static Color white { get { return new Color(1, 1, 1); } }
        public static implicit operator Color(Color32 c) { return new Color(c.r / 255f, c.g / 255f, c.b / 255f, c.a / 255f); }
        public override string ToString() { return string.Format(CultureInfo.InvariantCulture, "RGBA({0:F3}, {1:F3}, {2:F3}, {3:F3})", r, g, b, a); }
    }

    public struct Color32
    {
        public byte r, g, b, a;
        public Color32(byte r, byte g, byte b, byte a) { this.r = r; this.g = g; this.b = b; this.a = a; }
    }

    public enum WrapMode { Default = 0, Once = 1, Clamp = 1, Loop = 2, PingPong = 4, ClampForever = 8 }
    public enum PlayMode { StopSameLayer = 0, StopAll = 4 }
    public enum QueueMode { CompleteOthers = 0, PlayNow = 2 }
    public enum SendMessageOptions { RequireReceiver = 0, DontRequireReceiver = 1 }
    public enum ScreenOrientation { Unknown, Portrait, PortraitUpsideDown, LandscapeLeft, LandscapeRight, AutoRotation, Landscape = 3 }
    public enum TextureFormat { Alpha8 = 1, ARGB4444 = 2, RGB24 = 3, RGBA32 = 4, ARGB32 = 5, RGB565 = 7, DXT1 = 10, DXT5 = 12, ETC_RGB4 = 34 }

    public enum KeyCode
    {
        None = 0, Return = 13, Escape = 27, Space = 32,
        Alpha0 = 48, Alpha1, Alpha2, Alpha3, Alpha4, Alpha5, Alpha6, Alpha7, Alpha8, Alpha9,
        A = 97, B, C, D, E, F, G, H, I, J, K, L, M, N, O, P, Q, R, S, T, U, V, W, X, Y, Z
    }
}
