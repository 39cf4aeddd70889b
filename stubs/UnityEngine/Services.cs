// Stand-in for the engine's services (UnityEngine, .SceneManagement, .Networking, .SocialPlatforms):
// Application, Debug, Time, Input, JsonUtility, WWW, Social and scene loading.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net.Http;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Threading.Tasks;
using Newtonsoft.Json;
using Newtonsoft.Json.Serialization;

namespace UnityEngine
{
    public enum RuntimePlatform { Android, IPhonePlayer, OSXEditor, OSXPlayer }
    public enum KeyCode { Escape, R }

    public static class Application
    {
        public static RuntimePlatform platform = RuntimePlatform.Android;
        public static string identifier = "com.example.cannoncircles";
        /// <summary>Setting PERSISTENT_DATA_PATH; by default a folder in the user's local data.</summary>
        public static string persistentDataPath
        {
            get
            {
                string path = Environment.GetEnvironmentVariable("PERSISTENT_DATA_PATH");
                if (string.IsNullOrEmpty(path))
                    path = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData, Environment.SpecialFolderOption.Create), "cannon-circles");
                Directory.CreateDirectory(path);
                return path;
            }
        }
        /// <summary>
        /// OpenURL and Quit only write a line to the console. In Unity, OpenURL hands the address
        /// to the system and Quit closes the player.
        /// </summary>
        public static void OpenURL(string url) => Debug.Log("OpenURL: " + url);
        public static void Quit() => Debug.Log("Application.Quit");
    }

    public static class Debug
    {
        /// <summary>
        /// isDebugBuild is fixed at false here. Unity reports true in the editor and in development
        /// builds.
        /// </summary>
        public static bool isDebugBuild => false;
        public static void Log(object message) => Console.WriteLine(message);
        public static void LogError(object message) => Console.WriteLine("Error: " + message);
        public static void DrawRay(Vector3 start, Vector3 dir, Color color) { }
    }

    public static class Time
    {
        public static float timeScale = 1;
        public static float deltaTime, time, realtimeSinceStartup;
        public static float fixedDeltaTime = 0.02f;
    }

    public struct Touch { public int fingerId; }

    public static class Input
    {
        internal static readonly HashSet<KeyCode> keys = new HashSet<KeyCode>();
        static bool held, down, up;
        public static Vector3 mousePosition { get; private set; }

        internal static void SetMouse(bool press, Vector3 position)
        {
            down |= press && !held;
            up |= !press && held;
            held = press;
            mousePosition = position;
        }
        internal static void EndFrame() { keys.Clear(); down = up = false; }

        /// <summary>
        /// Only button 0 is ever reported, so any other index reads false. Unity also reports the
        /// right and middle buttons.
        /// </summary>
        public static bool GetMouseButtonDown(int button) => button == 0 && down;
        public static bool GetMouseButtonUp(int button) => button == 0 && up;
        public static bool GetKeyDown(KeyCode key) => keys.Contains(key);
        /// <summary>
        /// A touch is returned for any index, with fingerId set to that index, even when nothing
        /// touches the screen. Unity throws for an index at or beyond Input.touchCount.
        /// </summary>
        public static Touch GetTouch(int index) => new Touch { fingerId = index };
    }

    /// <summary>Fields only, as the engine serializes: public fields and [SerializeField] ones.</summary>
    public static class JsonUtility
    {
        class Fields : DefaultContractResolver
        {
            protected override List<MemberInfo> GetSerializableMembers(Type type) =>
                type.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)
                    .Where(f => f.IsPublic || f.IsDefined(typeof(SerializeField))).Cast<MemberInfo>().ToList();
            protected override JsonProperty CreateProperty(MemberInfo member, MemberSerialization serialization)
            {
                var p = base.CreateProperty(member, serialization);
                p.Readable = p.Writable = true;
                return p;
            }
            protected override JsonObjectContract CreateObjectContract(Type type)
            {
                var contract = base.CreateObjectContract(type);
                if (type.GetConstructor(Type.EmptyTypes) == null && !type.IsValueType)
                    contract.DefaultCreator = () => RuntimeHelpers.GetUninitializedObject(type);
                return contract;
            }
        }
        static readonly JsonSerializerSettings settings = new JsonSerializerSettings
        {
            ContractResolver = new Fields(),
            ObjectCreationHandling = ObjectCreationHandling.Replace
        };
        public static string ToJson(object obj) => JsonConvert.SerializeObject(obj, settings);
        public static T FromJson<T>(string json) => JsonConvert.DeserializeObject<T>(json, settings);
    }

    public class WWWForm
    {
        internal readonly List<KeyValuePair<string, string>> fields = new List<KeyValuePair<string, string>>();
        public void AddField(string name, string value) => fields.Add(new KeyValuePair<string, string>(name, value));
    }

    /// <summary>file:// URLs are read at once (a missing file gives empty text); http(s) is a real GET,
    /// or a POST of the form.</summary>
    public class WWW : IDisposable
    {
        static readonly HttpClient client = new HttpClient { Timeout = TimeSpan.FromSeconds(30) };
        internal static int pending;
        readonly Task<string> request;
        string text_ = "";
        public string error { get; private set; }

        public WWW(string url, WWWForm form = null)
        {
            if (url.StartsWith("file://"))
            {
                string path = url.Substring("file://".Length);
                text_ = File.Exists(path) ? File.ReadAllText(path) : "";
                return;
            }
            Debug.Log((form == null ? "WWW GET " : "WWW POST ") + url);
            System.Threading.Interlocked.Increment(ref pending);
            request = Send(url, form);
        }

        async Task<string> Send(string url, WWWForm form)
        {
            try
            {
                var answer = form == null ? await client.GetAsync(url) : await client.PostAsync(url, new FormUrlEncodedContent(form.fields));
                return await answer.Content.ReadAsStringAsync();
            }
            catch (Exception e)
            {
                error = e.Message;
                Debug.Log("WWW error " + url + ": " + e.Message);
                return "";
            }
            finally
            {
                System.Threading.Interlocked.Decrement(ref pending);
            }
        }

        public bool isDone => request == null || request.IsCompleted;
        public string text => request == null ? text_ : request.IsCompleted ? request.Result : "";
        public void Dispose() { }
    }

    public static class Social
    {
        public static SocialPlatforms.ISocialPlatform Active { get; set; } = new SocialPlatforms.SignedOut();
        public static SocialPlatforms.ILocalUser localUser => Active.localUser;
        public static void ReportScore(long score, string board, Action<bool> callback) => Active.ReportScore(score, board, callback);
    }
}

namespace UnityEngine.SocialPlatforms
{
    public interface ILocalUser { void Authenticate(Action<bool> callback); }
    public interface ISocialPlatform
    {
        ILocalUser localUser { get; }
        void ReportScore(long score, string board, Action<bool> callback);
    }

    /// <summary>No platform activated: sign-in and reports fail.</summary>
    class SignedOut : ISocialPlatform, ILocalUser
    {
        public ILocalUser localUser => this;
        public void Authenticate(Action<bool> callback) => callback(false);
        public void ReportScore(long score, string board, Action<bool> callback) => callback(false);
    }
}

namespace UnityEngine.SceneManagement
{
    public static class SceneManager
    {
        /// <summary>Loads at the end of the frame; a scene the host has not registered is refused.</summary>
        public static void LoadScene(string name)
        {
            if (Engine.scenes.ContainsKey(name)) Engine.pendingScene = name;
            else Debug.LogError("Scene '" + name + "' couldn't be loaded because it has not been added to the build settings");
        }
    }
}

namespace UnityEngine.Networking
{
    public static class UnityWebRequest
    {
        public static string EscapeURL(string s) => System.Net.WebUtility.UrlEncode(s);
    }
}
