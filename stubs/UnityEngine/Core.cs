// Stand-in for the Unity engine (UnityEngine): math types, Time, Random, Debug, Application, attributes, SceneManager.
using System;
using System.Globalization;
using System.IO;
using System.Reflection;

namespace UnityEngine
{
    [AttributeUsage(AttributeTargets.Field)]
    public sealed class SerializeField : Attribute
    {
    }

    [AttributeUsage(AttributeTargets.Field, AllowMultiple = true)]
    public class HeaderAttribute(string header) : Attribute
    {
        public readonly string header = header;
    }

    [AttributeUsage(AttributeTargets.Field)]
    public class TooltipAttribute(string tooltip) : Attribute
    {
        public readonly string tooltip = tooltip;
    }

    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
    public sealed class RequireComponent(Type requiredComponent) : Attribute
    {
        public Type m_Type0 = requiredComponent;
    }

    [Serializable]
    public struct Vector2
    {
        public float x;
        public float y;

        public Vector2(float x, float y)
        {
            this.x = x;
            this.y = y;
        }

        public static Vector2 zero => new Vector2(0f, 0f);

        public static Vector2 operator +(Vector2 a, Vector2 b) => new Vector2(a.x + b.x, a.y + b.y);
        public static Vector2 operator -(Vector2 a, Vector2 b) => new Vector2(a.x - b.x, a.y - b.y);
        public static Vector2 operator *(Vector2 a, float d) => new Vector2(a.x * d, a.y * d);
        public static implicit operator Vector2(Vector3 v) => new Vector2(v.x, v.y);
        public static implicit operator Vector3(Vector2 v) => new Vector3(v.x, v.y, 0f);

    }

    [Serializable]
    public struct Vector3
    {
        public float x;
        public float y;
        public float z;

        public Vector3(float x, float y, float z)
        {
            this.x = x;
            this.y = y;
            this.z = z;
        }

        public static Vector3 operator +(Vector3 a, Vector3 b) => new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);
        public static Vector3 operator -(Vector3 a, Vector3 b) => new Vector3(a.x - b.x, a.y - b.y, a.z - b.z);
        public static Vector3 operator *(Vector3 a, float d) => new Vector3(a.x * d, a.y * d, a.z * d);

    }

    [Serializable]
    public struct Color
    {
        public float r;
        public float g;
        public float b;
        public float a;

        public Color(float r, float g, float b) : this(r, g, b, 1f)
        {
        }

        public Color(float r, float g, float b, float a)
        {
            this.r = r;
            this.g = g;
            this.b = b;
            this.a = a;
        }

        public static Color white => new Color(1f, 1f, 1f, 1f);
        public static Color gray => new Color(0.5f, 0.5f, 0.5f, 1f);
        public static Color red => new Color(1f, 0f, 0f, 1f);
        public static Color yellow => new Color(1f, 0.92156863f, 0.015686275f, 1f);

    }

    public static class Mathf
    {
        public static int Min(int a, int b) => a < b ? a : b;
        public static float Min(float a, float b) => a < b ? a : b;
        public static int Max(int a, int b) => a > b ? a : b;
        public static float Max(float a, float b) => a > b ? a : b;
        public static int FloorToInt(float f) => (int)Math.Floor(f);
    }

    public static class Time
    {
        public static float deltaTime { get; internal set; }
        public static float unscaledDeltaTime { get; internal set; }
    }

    public static class Random
    {
        private static System.Random random = new System.Random();

        public static void InitState(int seed) => random = new System.Random(seed);
        public static float value => random.Next(0, 16777217) / 16777216f;
        public static int Range(int minInclusive, int maxExclusive) => maxExclusive <= minInclusive ? minInclusive : random.Next(minInclusive, maxExclusive);
        public static float Range(float minInclusive, float maxInclusive) => minInclusive + (maxInclusive - minInclusive) * value;
    }

    public enum LogType
    {
        Error,
        Assert,
        Warning,
        Log,
        Exception
    }

    public static class Debug
    {
        public static void Log(object message) => Write(LogType.Log, "", message, "");
        public static void LogWarning(object message) => Write(LogType.Warning, "Warning: ", message, "");
        public static void LogError(object message) => Write(LogType.Error, "Error: ", message, "");

        /// <summary>
        /// Debug.LogException is internal in this stub, while Unity exposes it as a public method.
        /// </summary>
        internal static void LogException(Exception e)
        {
            string at = e.TargetSite == null ? "" : " (at " + e.TargetSite.DeclaringType?.Name + "." + e.TargetSite.Name + ")";
            Write(LogType.Exception, "Exception: ", e.GetType().Name + ": " + e.Message + at, e.StackTrace ?? "");
        }

        private static void Write(LogType type, string prefix, object message, string stackTrace)
        {
            string text = message == null ? "Null" : message.ToString();
            Console.WriteLine(prefix + text);
            Application.Raise(text, stackTrace, type);
        }
    }

    public static class Application
    {
        public delegate void LogCallback(string condition, string stackTrace, LogType type);

        public static event LogCallback logMessageReceived;

        private static string persistentPath;

        internal static void Raise(string condition, string stackTrace, LogType type) => logMessageReceived?.Invoke(condition, stackTrace, type);
        public static string dataPath => Path.Combine(AppContext.BaseDirectory, "Assets");

        public static string persistentDataPath
        {
            get
            {
                string local = Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData, Environment.SpecialFolderOption.DoNotVerify);
                string path = persistentPath ?? Path.Combine(local.Length > 0 ? local : Path.GetTempPath(), "Monstreasure");
                Directory.CreateDirectory(path);
                return path;
            }
            // In this stub persistentDataPath can be set and its folder is created on each read;
            // in Unity the property is read-only.
            set { persistentPath = value; }
        }

        public static string version
        {
            get
            {
                string v = Assembly.GetEntryAssembly()?.GetCustomAttribute<AssemblyInformationalVersionAttribute>()?.InformationalVersion;
                return string.IsNullOrEmpty(v) ? "1.0" : v.Split('+')[0];
            }
        }
    }

    public enum DeviceType
    {
        Unknown,
        Handheld,
        Console,
        Desktop
    }

    public enum OperatingSystemFamily
    {
        Other,
        MacOSX,
        Windows,
        Linux
    }

    /// <summary>
    /// In this stub deviceType is always Desktop and the graphics properties and processorFrequency
    /// are fixed values, unlike Unity, which reports the actual device and hardware.
    /// </summary>
    public static class SystemInfo
    {
        public static string deviceModel => Environment.MachineName;
        public static DeviceType deviceType => DeviceType.Desktop;
        public static int graphicsDeviceID => 0;
        public static string graphicsDeviceName => "None";
        public static Rendering.GraphicsDeviceType graphicsDeviceType => Rendering.GraphicsDeviceType.Null;
        public static string graphicsDeviceVersion => "None";
        public static int graphicsMemorySize => 0;
        public static bool graphicsMultiThreaded => false;
        public static string operatingSystem => System.Runtime.InteropServices.RuntimeInformation.OSDescription;
        public static int processorCount => Environment.ProcessorCount;
        public static int processorFrequency => 0;
        public static string processorType => System.Runtime.InteropServices.RuntimeInformation.ProcessArchitecture.ToString();
        public static int systemMemorySize => (int)(GC.GetGCMemoryInfo().TotalAvailableMemoryBytes / (1024 * 1024));

        public static OperatingSystemFamily operatingSystemFamily
        {
            get
            {
                return OperatingSystem.IsWindows() ? OperatingSystemFamily.Windows
                    : OperatingSystem.IsMacOS() ? OperatingSystemFamily.MacOSX
                    : OperatingSystem.IsLinux() ? OperatingSystemFamily.Linux
                    : OperatingSystemFamily.Other;
            }
        }
    }
}

namespace UnityEngine.Rendering
{
    public enum GraphicsDeviceType
    {
        Null = 4
    }
}

namespace UnityEngine.SceneManagement
{
    public static class SceneManager
    {
        /// <summary>
        /// LoadScene only records the scene name in this stub, unlike Unity, which loads the named
        /// scene and replaces the current one.
        /// </summary>
        public static void LoadScene(string sceneName) => UnityHost.RequestedScene = sceneName;
    }
}
