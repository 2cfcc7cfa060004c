// Stand-in for Unity's player services: Debug, Application, Screen, Cursor, Resources and the inspector attributes.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace UnityEngine
{
    public enum LogType { Error = 0, Assert = 1, Warning = 2, Log = 3, Exception = 4 }

    public static class Debug
    {

        private static void Write(LogType type, object message)
        {
            string text = message == null ? "Null" : message.ToString();
            EngineHost.Logs.Add(text);
            EngineHost.LogHandler?.Invoke(type, text);
        }

        public static void Log(object message) => Write(LogType.Log, message);
        /// <summary>
        /// The context object is ignored here; Unity keeps it so the console entry can point at
        /// that object.
        /// </summary>
        public static void Log(object message, Object context) => Write(LogType.Log, message);
        public static void LogWarning(object message) => Write(LogType.Warning, message);
        public static void LogWarning(object message, Object context) => Write(LogType.Warning, message);
        public static void LogError(object message) => Write(LogType.Error, message);
        public static void LogError(object message, Object context) => Write(LogType.Error, message);
        public static void LogException(Exception exception) => Write(LogType.Exception, exception);

        /// <summary>Lines are drawn only in the scene view of an editor; a player draws nothing.</summary>
        public static void DrawLine(Vector3 start, Vector3 end) { }
        public static void DrawLine(Vector3 start, Vector3 end, Color color) { }
    }

    public enum RuntimePlatform
    {
        OSXEditor = 0,
        OSXPlayer = 1,
        WindowsPlayer = 2,
        WindowsEditor = 7,
        IPhonePlayer = 8,
        Android = 11,
        LinuxPlayer = 13,
        LinuxEditor = 16,
        WebGLPlayer = 17
    }

    public static class Application
    {
        private static string m_DataPath, m_StreamingAssetsPath, m_PersistentDataPath;

        /// <summary>Every URL the game asked the system to open, in order.</summary>
        public static readonly List<string> OpenedUrls = new List<string>();

        public static RuntimePlatform platform { get; internal set; } = RuntimePlatform.WindowsPlayer;
        public static bool isEditor => platform == RuntimePlatform.WindowsEditor || platform == RuntimePlatform.OSXEditor || platform == RuntimePlatform.LinuxEditor;
        /// <summary>
        /// Fixed at true here even when platform names an editor; Unity reports false in edit mode.
        /// </summary>
        public static bool isPlaying => true;
        public static bool isQuitting { get; private set; }

        public static string dataPath => m_DataPath ?? Path.Combine(AppContext.BaseDirectory, "Data");
        public static string streamingAssetsPath => m_StreamingAssetsPath ?? Path.Combine(dataPath, "StreamingAssets");
        public static string persistentDataPath => m_PersistentDataPath ?? Path.Combine(Path.GetTempPath(), "unity-persistent");

        /// <summary>Host side: the platform the player reports and where its data folders are.</summary>
        public static void Configure(RuntimePlatform player, string dataFolder, string streamingAssetsFolder, string persistentFolder = null)
        {
            platform = player;
            m_DataPath = dataFolder;
            m_StreamingAssetsPath = streamingAssetsFolder;
            m_PersistentDataPath = persistentFolder;
        }

        /// <summary>
        /// Only records and logs the URL; Unity hands it to the system to open.
        /// </summary>
        public static void OpenURL(string url)
        {
            OpenedUrls.Add(url);
            Debug.Log("OpenURL: " + url);
        }

        /// <summary>
        /// Only sets the flag and logs; Unity closes the player.
        /// </summary>
        public static void Quit()
        {
            isQuitting = true;
            Debug.Log("Application.Quit");
        }

        internal static void Reset()
        {
            OpenedUrls.Clear();
            isQuitting = false;
            Configure(RuntimePlatform.WindowsPlayer, null, null);
        }
    }

    public static class Screen
    {
        private static readonly Resolution[] defaultModes =
        {
            new Resolution { width = 1280, height = 720, refreshRate = 60 },
            new Resolution { width = 1920, height = 1080, refreshRate = 60 }
        };

        public static int width { get; private set; } = 1920;
        public static int height { get; private set; } = 1080;
        public static bool fullScreen { get; set; }
        /// <summary>
        /// The last listed mode here; Unity reports the display's actual current mode.
        /// </summary>
        public static Resolution currentResolution => resolutions[resolutions.Length - 1];
        public static Resolution[] resolutions { get; private set; } = defaultModes;

        public static void SetResolution(int w, int h, bool full)
        {
            // Width and height change at once here; Unity applies a resolution change only after
            // the current frame ends.
            width = w;
            height = h;
            fullScreen = full;
            Debug.Log("Screen: " + w + " x " + h + (full ? " full screen" : " windowed"));
        }

        internal static void Reset()
        {
            width = 1920;
            height = 1080;
            fullScreen = false;
            resolutions = defaultModes;
        }
    }

    public enum CursorMode { Auto = 0, ForceSoftware = 1 }

    public static class Cursor
    {
        public static Texture2D current { get; private set; }
        public static Vector2 hotspot { get; private set; }
        public static bool visible { get; set; } = true;

        /// <summary>
        /// The cursor mode is ignored here.
        /// </summary>
        public static void SetCursor(Texture2D texture, Vector2 hotspot, CursorMode cursorMode)
        {
            current = texture;
            Cursor.hotspot = hotspot;
        }
    }

    public static class Resources
    {
        public static Object Load(string path) => EngineHost.LoadResource(path, typeof(Object));
        public static Object Load(string path, Type systemTypeInstance) => EngineHost.LoadResource(path, systemTypeInstance);
        public static T Load<T>(string path) where T : Object => (T)EngineHost.LoadResource(path, typeof(T));

        /// <summary>Inactive objects and assets included; the array has the element type asked for.</summary>
        public static Object[] FindObjectsOfTypeAll(Type type)
        {
            var found = EngineHost.FindObjects(type, true).ToList();
            var array = (Object[])Array.CreateInstance(type, found.Count);
            for (int i = 0; i < found.Count; i++) array[i] = found[i];
            return array;
        }

        public static T[] FindObjectsOfTypeAll<T>() where T : Object => EngineHost.FindObjects(typeof(T), true).Cast<T>().ToArray();
    }

    [AttributeUsage(AttributeTargets.Field)]
    public sealed class SerializeField : Attribute { }

    [AttributeUsage(AttributeTargets.Field, AllowMultiple = true)]
    public class PropertyAttribute : Attribute { }

    public sealed class HeaderAttribute : PropertyAttribute
    {
        public readonly string header;
        public HeaderAttribute(string header) { this.header = header; }
    }

    public sealed class SpaceAttribute : PropertyAttribute
    {
        public readonly float height;
        public SpaceAttribute() { height = 8; }
        public SpaceAttribute(float height) { this.height = height; }
    }

    public sealed class RangeAttribute : PropertyAttribute
    {
        public readonly float min, max;
        public RangeAttribute(float min, float max) { this.min = min; this.max = max; }
    }

    [AttributeUsage(AttributeTargets.Class)]
    public sealed class ExecuteInEditMode : Attribute { }
}

namespace UnityEngine.Serialization
{
    [AttributeUsage(AttributeTargets.Field, AllowMultiple = true)]
    public sealed class FormerlySerializedAsAttribute : Attribute
    {
        public string oldName { get; }
        public FormerlySerializedAsAttribute(string oldName) { this.oldName = oldName; }
    }
}
