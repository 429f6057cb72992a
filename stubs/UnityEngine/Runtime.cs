// Stand-in for the game engine's runtime services (UnityEngine): Application, Screen, Input,
// Debug, PlayerPrefs kept in a file, Resources read from the JSON beside the assembly, and
// WWW/WWWForm doing a real HTTP request that finishes on a later frame.
using System;
using System.Collections.Generic;
using System.IO;
using System.Net.Http;
using System.Text.Json;

namespace UnityEngine
{
    public enum RuntimePlatform
    {
        WindowsEditor = 7,
        IPhonePlayer = 8,
        Android = 11
    }

    public enum NetworkReachability
    {
        NotReachable,
        ReachableViaCarrierDataNetwork,
        ReachableViaLocalAreaNetwork
    }

    public static class Application
    {
        /// <summary>
        /// These values are fixed here. Unity reports the build's version and the platform actually
        /// running, and isEditor is true inside the editor.
        /// </summary>
        public static string version => "1.0.0";
        public static RuntimePlatform platform => RuntimePlatform.Android;
        public static bool isEditor => false;
        public static NetworkReachability internetReachability { get; internal set; } = NetworkReachability.ReachableViaLocalAreaNetwork;
    }

    public static class SleepTimeout
    {
        public const int NeverSleep = -1;
        public const int SystemSetting = -2;
    }

    public static class Screen
    {
        public static int sleepTimeout { get; set; } = SleepTimeout.SystemSetting;
    }

    public static class Input
    {
        public static Vector3 mousePosition { get; internal set; }
    }

    public static class Debug
    {
        public static void LogException(Exception exception) => Console.Error.WriteLine(exception);
    }

    /// <summary>
    /// Saved in a JSON file: PLAYERPREFS_PATH, or playerprefs.json in the user's local data folder.
    /// </summary>
    public static class PlayerPrefs
    {
        static Dictionary<string, JsonElement> values;

        public static string FilePath => Environment.GetEnvironmentVariable("PLAYERPREFS_PATH") ??
            Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "idle-tap-game", "playerprefs.json");

        static Dictionary<string, JsonElement> Values => values ??= File.Exists(FilePath)
            ? JsonSerializer.Deserialize<Dictionary<string, JsonElement>>(File.ReadAllText(FilePath))
            : new Dictionary<string, JsonElement>();

        internal static void Reload() => values = null;

        static T Get<T>(string key, T defaultValue, JsonValueKind kind, Func<JsonElement, T> read) =>
            Values.TryGetValue(key, out var v) && v.ValueKind == kind ? read(v) : defaultValue;

        static void Set(string key, object value) => Values[key] = JsonSerializer.SerializeToElement(value);

        public static int GetInt(string key, int defaultValue = 0) => Get(key, defaultValue, JsonValueKind.Number, v => v.TryGetInt32(out var i) ? i : defaultValue);

        public static string GetString(string key, string defaultValue = "") => Get(key, defaultValue, JsonValueKind.String, v => v.GetString());

        public static void SetInt(string key, int value) => Set(key, value);

        public static void SetString(string key, string value) => Set(key, value);

        public static void DeleteKey(string key) => Values.Remove(key);

        public static void Save()
        {
            Directory.CreateDirectory(Path.GetDirectoryName(Path.GetFullPath(FilePath)));
            File.WriteAllText(FilePath, JsonSerializer.Serialize(Values));
        }
    }

    /// <summary>
    /// Assets are the JSON files in Resources/ beside the assembly; art (sprites, fonts, clips, ...)
    /// is a blank placeholder made from its name.
    /// </summary>
    public static class Resources
    {
        static readonly Dictionary<(Type, string), Object> loaded = new Dictionary<(Type, string), Object>();

        internal static void Unload() => loaded.Clear();

        internal static Object Placeholder(Type type, string name)
        {
            if (name == null)
                return null;
            if (!loaded.TryGetValue((type, name), out var asset))
            {
                asset = (Object)Activator.CreateInstance(type, true);
                asset.name = name;
                loaded[(type, name)] = asset;
            }
            return asset;
        }

        public static T Load<T>(string path) where T : Object
        {
            if (loaded.TryGetValue((typeof(T), path), out var asset))
                return (T)asset;
            var file = Path.Combine(AppContext.BaseDirectory, "Resources", path + ".json");
            if (typeof(ScriptableObject).IsAssignableFrom(typeof(T)))
            {
                if (!File.Exists(file))
                    return null;
                var so = ScriptableObject.CreateInstance(typeof(T));
                so.name = Path.GetFileName(path);
                JsonUtility.FromJsonOverwrite(File.ReadAllText(file), so);
                return (T)(loaded[(typeof(T), path)] = so);
            }
            // This stub returns a blank placeholder for any path that is not a ScriptableObject,
            // even when no asset exists there, whereas Unity's Resources.Load returns null in that
            // case.
            return (T)Placeholder(typeof(T), path);
        }

        public static T GetBuiltinResource<T>(string path) where T : Object => (T)Placeholder(typeof(T), path);
    }

    public class WWWForm
    {
        internal readonly List<KeyValuePair<string, string>> fields = new List<KeyValuePair<string, string>>();

        public void AddField(string fieldName, string value) => fields.Add(new KeyValuePair<string, string>(fieldName, value));

        public void AddField(string fieldName, int i) => AddField(fieldName, i.ToString());
    }

    /// <summary>A real HTTP request; it is answered on the next frame (this machine's network is closed).</summary>
    public class WWW : CustomYieldInstruction
    {
        static readonly HttpClient client = new HttpClient { Timeout = TimeSpan.FromSeconds(10) };
        readonly System.Threading.Tasks.Task<HttpResponseMessage> response;
        public string url { get; }
        public bool isDone { get; private set; }
        public string error { get; private set; }
        public string text { get; private set; }
        public Texture2D texture { get; private set; }

        public WWW(string url) : this(url, null)
        {
        }

        public WWW(string url, WWWForm form)
        {
            this.url = url;
            response = form == null ? client.GetAsync(url) : client.PostAsync(url, new FormUrlEncodedContent(form.fields));
            Engine.requests.Add(this);
        }

        public override bool keepWaiting => !isDone;

        internal void Finish()
        {
            try
            {
                var message = response.GetAwaiter().GetResult();
                text = message.Content.ReadAsStringAsync().GetAwaiter().GetResult();
                // On success, texture here is a 1x1 placeholder named after the URL, while Unity's
                // WWW decodes the downloaded image data.
                if (message.IsSuccessStatusCode)
                    texture = new Texture2D(1, 1) { name = url };
                else
                    error = (int)message.StatusCode + " " + message.ReasonPhrase;
            }
            catch (Exception e)
            {
                error = e.GetBaseException().Message;
            }
            isDone = true;
        }
    }
}
