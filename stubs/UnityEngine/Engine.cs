// Stand-in for Unity's static engine services: Time, Debug, Application, SystemInfo, Screen,
// PlayerPrefs, Resources, the coroutine yield instructions and the attributes the scripts use.
// Time is simulated (1/60 s a frame); PlayerPrefs live in memory and, where a file is named, in it.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Security.Cryptography;
using System.Text;
using EngineStandIn;
using Newtonsoft.Json;

namespace UnityEngine
{
    public static class Time
    {
        internal const float FrameStep = 1f / 60f;

        public static float time { get; private set; }
        public static float deltaTime { get; private set; }
        public static float timeScale { get; set; } = 1f;
        public static float realtimeSinceStartup { get; private set; }

        internal static void Advance()
        {
            deltaTime = FrameStep * timeScale;
            time += deltaTime;
            // Counts simulated frames rather than wall-clock time as Unity does; as in Unity,
            // timeScale does not change it.
            realtimeSinceStartup += FrameStep;
        }

        internal static void Reset()
        {
            time = 0;
            deltaTime = 0;
            timeScale = 1f;
            realtimeSinceStartup = 0;
        }
    }

    public static class Debug
    {
        public static void Log(object message) => Runtime.WriteLog(message?.ToString());
        public static void LogWarning(object message) => Runtime.WriteLog("Warning: " + message);
        public static void LogError(object message) => Runtime.WriteLog("Error: " + message);
        public static void LogErrorFormat(string format, params object[] args) => LogError(string.Format(format, args));
        public static void LogException(Exception exception) => Runtime.LogException(exception);
    }

    public enum SystemLanguage
    {
        Afrikaans, Arabic, Basque, Belarusian, Bulgarian, Catalan, Chinese, Czech, Danish, Dutch, English,
        Estonian, Faroese, Finnish, French, German, Greek, Hebrew, Hungarian, Icelandic, Indonesian,
        Italian, Japanese, Korean, Latvian, Lithuanian, Norwegian, Polish, Portuguese, Romanian, Russian,
        SerboCroatian, Slovak, Slovenian, Spanish, Swedish, Thai, Turkish, Ukrainian, Vietnamese, Unknown
    }

    public enum RuntimePlatform
    {
        OSXEditor, OSXPlayer, WindowsPlayer, WindowsEditor, IPhonePlayer, Android, LinuxPlayer, LinuxEditor
    }

    public enum DeviceType { Unknown, Handheld, Console, Desktop }

    public static class Application
    {
        static readonly Dictionary<string, SystemLanguage> languages = new Dictionary<string, SystemLanguage>
        {
            ["af"] = SystemLanguage.Afrikaans, ["ar"] = SystemLanguage.Arabic, ["eu"] = SystemLanguage.Basque,
            ["be"] = SystemLanguage.Belarusian, ["bg"] = SystemLanguage.Bulgarian, ["ca"] = SystemLanguage.Catalan,
            ["zh"] = SystemLanguage.Chinese, ["cs"] = SystemLanguage.Czech, ["da"] = SystemLanguage.Danish,
            ["nl"] = SystemLanguage.Dutch, ["en"] = SystemLanguage.English, ["et"] = SystemLanguage.Estonian,
            ["fo"] = SystemLanguage.Faroese, ["fi"] = SystemLanguage.Finnish, ["fr"] = SystemLanguage.French,
            ["de"] = SystemLanguage.German, ["el"] = SystemLanguage.Greek, ["he"] = SystemLanguage.Hebrew,
            ["hu"] = SystemLanguage.Hungarian, ["is"] = SystemLanguage.Icelandic, ["id"] = SystemLanguage.Indonesian,
            ["it"] = SystemLanguage.Italian, ["ja"] = SystemLanguage.Japanese, ["ko"] = SystemLanguage.Korean,
            ["lv"] = SystemLanguage.Latvian, ["lt"] = SystemLanguage.Lithuanian, ["nb"] = SystemLanguage.Norwegian,
            ["no"] = SystemLanguage.Norwegian, ["pl"] = SystemLanguage.Polish, ["pt"] = SystemLanguage.Portuguese,
            ["ro"] = SystemLanguage.Romanian, ["ru"] = SystemLanguage.Russian, ["sh"] = SystemLanguage.SerboCroatian,
            ["sk"] = SystemLanguage.Slovak, ["sl"] = SystemLanguage.Slovenian, ["es"] = SystemLanguage.Spanish,
            ["sv"] = SystemLanguage.Swedish, ["th"] = SystemLanguage.Thai, ["tr"] = SystemLanguage.Turkish,
            ["uk"] = SystemLanguage.Ukrainian, ["vi"] = SystemLanguage.Vietnamese,
        };

        /// <summary>Stand-in only: the URLs OpenURL was asked to open, in order.</summary>
        public static readonly List<string> OpenedUrls = new List<string>();

        /// <summary>From the LANG environment variable; English where it is unset.</summary>
        public static SystemLanguage systemLanguage
        {
            get
            {
                var lang = Environment.GetEnvironmentVariable("LANG");
                if (string.IsNullOrEmpty(lang) || lang == "C" || lang == "POSIX" || lang.StartsWith("C."))
                    return SystemLanguage.English;
                var code = lang.Split('_', '.', '-')[0].ToLowerInvariant();
                return languages.TryGetValue(code, out var language) ? language : SystemLanguage.Unknown;
            }
        }

        /// <summary>
        /// Always LinuxPlayer here, whatever machine runs it; Unity reports the platform it
        /// actually runs on.
        /// </summary>
        public static RuntimePlatform platform => RuntimePlatform.LinuxPlayer;

        /// <summary>
        /// Only stored: the simulated frame step stays 1/60 s whatever this is set to, while Unity
        /// uses it to limit the frame rate.
        /// </summary>
        public static int targetFrameRate { get; set; } = -1;

        public static void OpenURL(string url)
        {
            OpenedUrls.Add(url);
            Debug.Log("[Application] OpenURL " + url);
        }

        internal static void Reset() => OpenedUrls.Clear();
    }

    public static class SystemInfo
    {
        /// <summary>Stable for the machine: derived from its name.</summary>
        public static string deviceUniqueIdentifier =>
            Convert.ToHexString(SHA1.HashData(Encoding.UTF8.GetBytes(Environment.MachineName))).ToLowerInvariant();
        public static string operatingSystem => Environment.OSVersion.ToString();
        public static DeviceType deviceType => DeviceType.Desktop;
        public static string deviceName => Environment.MachineName;
        public static string deviceModel => "stand-in";
    }

    public static class Screen
    {
        /// <summary>
        /// Fixed portrait size here; Unity reports the real screen or window size.
        /// </summary>
        public static int width => 1080;
        public static int height => 1920;
    }

    public static class PlayerPrefs
    {
        static Dictionary<string, string> values = new Dictionary<string, string>();
        static string filePath;

        /// <summary>Stand-in only: a file that keeps the preferences between runs; null keeps them in memory.</summary>
        public static string FilePath
        {
            get { return filePath; }
            set
            {
                filePath = value;
                values = filePath != null && File.Exists(filePath)
                    ? JsonConvert.DeserializeObject<Dictionary<string, string>>(File.ReadAllText(filePath)) ?? new Dictionary<string, string>()
                    : new Dictionary<string, string>();
            }
        }

        public static string GetString(string key, string defaultValue = "") =>
            values.TryGetValue(key, out var value) ? value : defaultValue;

        public static void SetString(string key, string value)
        {
            values[key] = value;
            // Writes the file on every set, where Unity writes to disk only on Save or when the
            // application quits.
            Save();
        }

        public static void Save()
        {
            if (filePath != null)
                File.WriteAllText(filePath, JsonConvert.SerializeObject(values, Formatting.Indented));
        }

        internal static void Reset()
        {
            filePath = null;
            values = new Dictionary<string, string>();
        }
    }

    public class TextAsset : Object
    {
        public string text { get; }

        public TextAsset(string text) { this.text = text; }
    }

    public static class Resources
    {
        /// <summary>Stand-in only: the folder the assets are read from (Resources/ beside the program).</summary>
        public static string Root = Path.Combine(AppContext.BaseDirectory, "Resources");

        /// <summary>
        /// Looks only for path plus .json or .txt under Root. A ScriptableObject is filled from
        /// that file's JSON rather than from a serialized asset, and any other type gives null,
        /// where Unity would load the asset.
        /// </summary>
        public static T Load<T>(string path) where T : Object
        {
            var file = new[] { ".json", ".txt" }.Select(ext => Path.Combine(Root, path + ext)).FirstOrDefault(File.Exists);
            if (file == null)
                return null;
            if (typeof(T) == typeof(TextAsset) || typeof(T) == typeof(Object))
                return (T)(Object)new TextAsset(File.ReadAllText(file)) { name = Path.GetFileName(path) };
            if (typeof(ScriptableObject).IsAssignableFrom(typeof(T)))
            {
                var asset = ScriptableObject.CreateInstance(typeof(T));
                JsonConvert.PopulateObject(File.ReadAllText(file), asset);
                asset.name = Path.GetFileName(path);
                return (T)(Object)asset;
            }
            return null;
        }

        /// <summary>
        /// Does nothing here, while Unity frees the asset from memory.
        /// </summary>
        public static void UnloadAsset(Object assetToUnload) { }
    }

    public class YieldInstruction { }

    public sealed class Coroutine : YieldInstruction
    {
        internal bool isDone;
    }

    public sealed class WaitForSeconds : YieldInstruction
    {
        internal readonly float seconds;

        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    public sealed class WaitForEndOfFrame : YieldInstruction { }

    [AttributeUsage(AttributeTargets.Field)]
    public sealed class SerializeField : Attribute { }

    [AttributeUsage(AttributeTargets.Field)]
    public sealed class HeaderAttribute : Attribute
    {
        public HeaderAttribute(string header) { }
    }

    [AttributeUsage(AttributeTargets.Field)]
    public sealed class RangeAttribute : Attribute
    {
        public RangeAttribute(float min, float max) { }
    }

    [AttributeUsage(AttributeTargets.Field)]
    public sealed class TooltipAttribute : Attribute
    {
        public TooltipAttribute(string tooltip) { }
    }

    [AttributeUsage(AttributeTargets.Class)]
    public sealed class CreateAssetMenuAttribute : Attribute
    {
        public string fileName { get; set; }
        public string menuName { get; set; }
    }

    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true, Inherited = true)]
    public sealed class RequireComponent : Attribute
    {
        public Type m_Type0;

        public RequireComponent(Type requiredComponent) { m_Type0 = requiredComponent; }
    }

    [AttributeUsage(AttributeTargets.Class)]
    public sealed class ExecuteInEditMode : Attribute { }

    public enum RuntimeInitializeLoadType { AfterSceneLoad, BeforeSceneLoad }

    [AttributeUsage(AttributeTargets.Method)]
    public sealed class RuntimeInitializeOnLoadMethodAttribute : Attribute
    {
        public RuntimeInitializeLoadType loadType { get; }

        public RuntimeInitializeOnLoadMethodAttribute() : this(RuntimeInitializeLoadType.AfterSceneLoad) { }

        public RuntimeInitializeOnLoadMethodAttribute(RuntimeInitializeLoadType loadType) { this.loadType = loadType; }
    }
}
