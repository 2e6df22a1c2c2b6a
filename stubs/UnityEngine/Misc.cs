// Stand-in for the rest of the engine that the game's scripts call: time, logging, the
// application and screen, components without a renderer (camera, renderer, material, textures,
// colliders, rigidbody), sound (prints what plays), the accelerometer, GUI labels (shown on the
// screen dump), yield instructions, attributes, and the Android bridge (there is no Java class here).
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;

namespace UnityEngine
{
    public static class Time
    {
        public static float time { get; internal set; }
        public static float deltaTime { get; internal set; }
        public static int frameCount { get; internal set; }
        public static float fixedDeltaTime { get; set; } = 0.02f;
    }

    public static class Debug
    {
        public static void Log(object message) { Console.WriteLine(message); }
        public static void LogWarning(object message) { Console.WriteLine("Warning: " + message); }
        public static void LogError(object message)
        {
            Engine.Errors.Add(Convert.ToString(message));
            Console.WriteLine("Error: " + message);
        }
        public static void LogException(Exception e) { LogError(e.ToString()); }
    }

    public enum RuntimePlatform
    {
        OSXEditor = 0, OSXPlayer = 1, WindowsPlayer = 2, WindowsEditor = 7, IPhonePlayer = 8, Android = 11, LinuxPlayer = 13, LinuxEditor = 16
    }

    public static class Application
    {
        /// <summary>
        /// Always reports LinuxPlayer here, whatever the host. Unity reports the platform the game
        /// actually runs on, so branches for Android or iPhone are never taken here.
        /// </summary>
        public static RuntimePlatform platform { get { return RuntimePlatform.LinuxPlayer; } }
        static string dataPath = Path.Combine(Path.GetTempPath(), "mahjong-data");
        /// <summary>The stand-in lets a test or the example choose the folder.</summary>
        public static string persistentDataPath
        {
            get { Directory.CreateDirectory(dataPath); return dataPath; }
            set { dataPath = value; }
        }
        /// <summary>No renderer: writes a blank image of the screen's size, as a phone does, under persistentDataPath.</summary>
        public static void CaptureScreenshot(string filename)
        {
            string path = Path.IsPathRooted(filename) ? filename : Path.Combine(persistentDataPath, filename);
            File.WriteAllBytes(path, Texture2D.BlankPng(Screen.width, Screen.height));
        }
    }

    public static class Screen
    {
        public static int width { get; private set; } = 854;
        public static int height { get; private set; } = 480;
        /// <summary>
        /// The new size applies at once and the fullscreen flag is ignored. Unity switches
        /// resolution only when the current frame ends.
        /// </summary>
        public static void SetResolution(int w, int h, bool fullscreen) { width = w; height = h; }
    }

    public static class Input
    {
        /// <summary>No device: the phone lies flat on the table.</summary>
        public static Vector3 acceleration { get { return new Vector3(0, 0, -1); } }
    }

    public class GUI
    {
        /// <summary>
        /// Records the position and text for the screen dump and draws nothing, unlike Unity, which
        /// renders the label.
        /// </summary>
        public static void Label(Rect position, string text) { Engine.guiLabels.Add(string.Format("({0}, {1}) \"{2}\"", position.x, position.y, text)); }
    }

    public sealed class Camera : Behaviour
    {
        public float orthographicSize { get; set; } = 5;
        public bool orthographic { get; set; }
    }

    public class Texture : Object
    {
        public int width { get; protected set; }
        public int height { get; protected set; }
    }

    public class Texture2D : Texture
    {
        public Texture2D(int width, int height) { this.width = width; this.height = height; }
        /// <summary>Reads the size from a PNG header; the pixels are not kept (nothing renders them).</summary>
        public bool LoadImage(byte[] data)
        {
            // Only PNG data passes this check, so JPEG data returns false here, while Unity's
            // LoadImage accepts both.
            if (data == null || data.Length < 24 || data[1] != 'P' || data[2] != 'N' || data[3] != 'G') return false;
            width = data[16] << 24 | data[17] << 16 | data[18] << 8 | data[19];
            height = data[20] << 24 | data[21] << 16 | data[22] << 8 | data[23];
            return true;
        }
        /// <summary>
        /// Gives a black image of the texture's size rather than its pixels, which Unity would
        /// encode.
        /// </summary>
        public byte[] EncodeToPNG() { return BlankPng(width, height); }

        internal static byte[] BlankPng(int w, int h)
        {
            MemoryStream raw = new MemoryStream();
            using (ZLibStream z = new ZLibStream(raw, CompressionLevel.Optimal, true))
                for (int y = 0; y < h; y++) { z.WriteByte(0); z.Write(new byte[w * 3], 0, w * 3); }
            MemoryStream png = new MemoryStream();
            png.Write(new byte[] { 137, 80, 78, 71, 13, 10, 26, 10 }, 0, 8);
            byte[] ihdr = new byte[13];
            Put(ihdr, 0, w); Put(ihdr, 4, h); ihdr[8] = 8; ihdr[9] = 2;
            Chunk(png, "IHDR", ihdr);
            Chunk(png, "IDAT", raw.ToArray());
            Chunk(png, "IEND", new byte[0]);
            return png.ToArray();
        }
        static void Put(byte[] b, int at, int v) { b[at] = (byte)(v >> 24); b[at + 1] = (byte)(v >> 16); b[at + 2] = (byte)(v >> 8); b[at + 3] = (byte)v; }
        static void Chunk(Stream s, string type, byte[] data)
        {
            byte[] head = new byte[8];
            Put(head, 0, data.Length);
            for (int i = 0; i < 4; i++) head[4 + i] = (byte)type[i];
            s.Write(head, 0, 8);
            s.Write(data, 0, data.Length);
            uint crc = 0xffffffff;
            for (int i = 4; i < 8 + data.Length; i++)
            {
                crc ^= i < 8 ? head[i] : data[i - 8];
                for (int k = 0; k < 8; k++) crc = (crc & 1) != 0 ? 0xedb88320 ^ (crc >> 1) : crc >> 1;
            }
            byte[] c = new byte[4];
            Put(c, 0, (int)~crc);
            s.Write(c, 0, 4);
        }
    }

    public class Material : Object
    {
        readonly Dictionary<string, Vector2> offsets = new Dictionary<string, Vector2>();
        public Texture mainTexture { get; set; }
        public Color color { get; set; } = Color.white;
        public void SetTextureOffset(string name, Vector2 value) { offsets[name] = value; }
        public Vector2 GetTextureOffset(string name) { Vector2 v; offsets.TryGetValue(name, out v); return v; }
    }

    public class Renderer : Component
    {
        public bool enabled { get; set; } = true;
        Material mat;
        public Material material { get { return mat ?? (mat = new Material()); } set { mat = value; } }
        public override string DumpInfo()
        {
            if (!enabled || mat == null || mat.mainTexture == null) return null;
            Vector2 offset = mat.GetTextureOffset("_MainTex");
            return "texture " + mat.mainTexture.name + (mat.color == Color.white ? "" : " color " + mat.color)
                + (offset.x == 0 && offset.y == 0 ? "" : " offset " + offset);
        }
    }

    public class Collider : Component
    {
        public bool enabled { get; set; } = true;
    }

    public class BoxCollider : Collider
    {
        public Vector3 size { get; set; } = Vector3.one;
    }

    public class Rigidbody : Component
    {
        /// <summary>Moves the body each fixed step (Engine.Step).</summary>
        public Vector3 velocity { get; set; }
        public bool isKinematic { get; set; }
    }

    public class AudioClip : Object
    {
    }

    public class AudioSource : Behaviour
    {
        /// <summary>No sound device: prints what plays.</summary>
        public void PlayOneShot(AudioClip c) { if (c != null) Console.WriteLine("sound " + c.name); }
    }

    public class YieldInstruction
    {
    }

    public sealed class WaitForSeconds : YieldInstruction
    {
        internal float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    public sealed class WaitForEndOfFrame : YieldInstruction
    {
    }

    [AttributeUsage(AttributeTargets.Field)]
    public sealed class SerializeField : Attribute
    {
    }

    [AttributeUsage(AttributeTargets.Field)]
    public sealed class HideInInspector : Attribute
    {
    }

    public class AndroidJavaObject : IDisposable
    {
        public AndroidJavaObject(string className) { }
        /// <summary>There is no Java virtual machine here: no class is found.</summary>
        public IntPtr GetRawClass() { return IntPtr.Zero; }
        public void Dispose() { }
    }

    public class AndroidJavaClass : AndroidJavaObject
    {
        public AndroidJavaClass(string className) : base(className) { }
        public ReturnType CallStatic<ReturnType>(string methodName, params object[] args) { throw new Exception("no Java class"); }
        public void CallStatic(string methodName, params object[] args) { throw new Exception("no Java class"); }
    }
}

namespace UnityEngine.UI
{
    // the namespace that the scripts import; they use nothing from it
    internal static class Namespace
    {
    }
}
