// Stand-in for the Unity engine (UnityEngine and its Events, UI, SceneManagement and Networking parts), which
// can't run here: a plain replacement with only the members that the scripts call and the host example needs.
// It renders nothing and has no frames: a coroutine runs to its end at once, the console is standard output,
// and the Android device is a stand-in whose installed packages the host gives.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Text.Json;

namespace UnityEngine
{
    public class MonoBehaviour
    {
        // Runs the routine to its end: a web request that it yields has been answered before it goes on.
        public void StartCoroutine(IEnumerator routine)
        {
            while (routine.MoveNext()) { }
        }
    }

    public class GameObject
    {
        public bool activeSelf { get; private set; } = true;
        public void SetActive(bool value) => activeSelf = value;
    }

    public static class Debug
    {
        public static void Log(object message) => Console.WriteLine(message);
        public static void LogWarning(object message) => Console.WriteLine("Warning: " + message);
        public static void LogError(object message) => Console.WriteLine("Error: " + message);
    }

    // Kept in a file in Application.dataPath, written at every change, so that they last from one start to the next.
    public static class PlayerPrefs
    {
        static string FilePath => Path.Combine(Application.dataPath, "PlayerPrefs.json");

        static Dictionary<string, string> Load() => File.Exists(FilePath)
            ? JsonSerializer.Deserialize<Dictionary<string, string>>(File.ReadAllText(FilePath))
            : new Dictionary<string, string>();

        static void Set(string key, string value)
        {
            var prefs = Load();
            prefs[key] = value;
            File.WriteAllText(FilePath, JsonSerializer.Serialize(prefs));
        }

        public static bool HasKey(string key) => Load().ContainsKey(key);
        public static string GetString(string key, string defaultValue = "") => Load().TryGetValue(key, out var value) ? value : defaultValue;
        public static int GetInt(string key, int defaultValue = 0) => int.TryParse(GetString(key, null), out var value) ? value : defaultValue;
        public static void SetString(string key, string value) => Set(key, value);
        public static void SetInt(string key, int value) => Set(key, value.ToString());
        public static void Save() { }
    }

    public enum RuntimePlatform { OSXPlayer, WindowsPlayer, LinuxPlayer, Android }

    public static class Application
    {
        // The desktop player of the system it runs on, unless the host makes it Android.
        public static RuntimePlatform platform = OperatingSystem.IsWindows() ? RuntimePlatform.WindowsPlayer
            : OperatingSystem.IsMacOS() ? RuntimePlatform.OSXPlayer : RuntimePlatform.LinuxPlayer;

        public static string dataPath => Directory.CreateDirectory(Path.Combine(Directory.GetCurrentDirectory(), "Data")).FullName;
        public static string version => Assembly.GetEntryAssembly()?.GetName().Version?.ToString();
        public static void OpenURL(string url) => Console.WriteLine("OpenURL: " + url);
    }

    public static class SystemInfo
    {
        public static string deviceUniqueIdentifier => File.Exists("/etc/machine-id")
            ? File.ReadAllText("/etc/machine-id").Trim() : Environment.MachineName;
    }

    public static class GUIUtility
    {
        public static string systemCopyBuffer { get; set; } = "";
    }

    public class HeaderAttribute : Attribute { public HeaderAttribute(string header) { } }
    public class TooltipAttribute : Attribute { public TooltipAttribute(string tooltip) { } }
    public class SerializeField : Attribute { }

    public class WWWForm
    {
        internal readonly List<KeyValuePair<string, string>> fields = new List<KeyValuePair<string, string>>();
        public void AddField(string fieldName, string value) => fields.Add(new KeyValuePair<string, string>(fieldName, value));
    }

    // The bridge to Java on a stand-in Android device: an activity, its package manager and launch intents.
    public class AndroidJavaObject : IDisposable
    {
        // The packages installed on the device; the host gives them.
        public static readonly List<string> installedPackages = new List<string>();
        readonly string packageName;

        internal AndroidJavaObject(string packageName) => this.packageName = packageName;

        public T GetStatic<T>(string fieldName) =>
            fieldName == "currentActivity" ? (T)(object)new AndroidJavaObject(null) : throw new NotSupportedException(fieldName);

        public T Call<T>(string methodName, params object[] args)
        {
            string package = args.Length > 0 ? args[0] as string : null;
            bool installed = installedPackages.Contains(package);
            object result = methodName switch
            {
                "getPackageManager" => new AndroidJavaObject(null),
                "getPackageInfo" => installed ? new AndroidJavaObject(package) : throw new Exception("NameNotFoundException: " + package),
                "getLaunchIntentForPackage" => installed ? new AndroidJavaObject(package) : null,
                _ => throw new NotSupportedException(methodName),
            };
            return (T)result;
        }

        public void Call(string methodName, params object[] args)
        {
            if (methodName != "startActivity") throw new NotSupportedException(methodName);
            Console.WriteLine("startActivity: " + ((AndroidJavaObject)args[0]).packageName);
        }

        public void Dispose() { }
    }

    public class AndroidJavaClass : AndroidJavaObject
    {
        public AndroidJavaClass(string className) : base(null) { }
    }
}

namespace UnityEngine.Events
{
    public delegate void UnityAction();

    public class UnityEvent
    {
        UnityAction calls;
        public void AddListener(UnityAction call) => calls += call;
        public void Invoke() => calls?.Invoke();
    }
}

namespace UnityEngine.UI
{
    public class Button
    {
        public bool interactable = true;
    }
}

namespace UnityEngine.SceneManagement
{
    public static class SceneManager
    {
        // The host's: it replaces its scene with the one named.
        public static Action<string> sceneLoader;
        public static void LoadScene(string sceneName) => sceneLoader?.Invoke(sceneName);
    }
}

namespace UnityEngine.Networking
{
    using System.Net;
    using System.Net.Http;

    public class UnityWebRequest
    {
        public enum Result { InProgress, Success, ConnectionError, ProtocolError }

        static readonly HttpClient client = new HttpClient();
        readonly string url;
        readonly WWWForm form;

        public long responseCode { get; private set; }
        public Result result { get; private set; } = Result.InProgress;
        public string error { get; private set; }

        UnityWebRequest(string url, WWWForm form)
        {
            this.url = url;
            this.form = form;
        }

        public static UnityWebRequest Post(string uri, WWWForm formData) => new UnityWebRequest(uri, formData);

        // Sends the form, url-encoded, and waits for the answer.
        public UnityWebRequest SendWebRequest()
        {
            try
            {
                var request = new HttpRequestMessage(HttpMethod.Post, url) { Content = new FormUrlEncodedContent(form.fields) };
                using var response = client.Send(request);
                responseCode = (long)response.StatusCode;
                result = response.IsSuccessStatusCode ? Result.Success : Result.ProtocolError;
                if (result == Result.ProtocolError) error = "HTTP/1.1 " + responseCode + " " + response.ReasonPhrase;
            }
            catch (HttpRequestException e)
            {
                result = Result.ConnectionError;
                error = e.Message;
            }
            return this;
        }

        public static string EscapeURL(string s) => WebUtility.UrlEncode(s);
    }
}
