// Stand-in for the engine's player loop: lifecycle calls, frames, coroutines, Instantiate, Destroy,
// scene loads, and EngineHost, the calls through which a host program (or a test) drives it.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    class Routine
    {
        public Behaviour owner;
        public IEnumerator body;
        public string method;
        public Func<bool> ready;
        public long frame;
    }

    static class Engine
    {
        internal static readonly List<GameObject> objects = new List<GameObject>();
        internal static readonly List<Routine> routines = new List<Routine>();
        internal static readonly Dictionary<string, Action> scenes = new Dictionary<string, Action>();
        static readonly List<Object> doomed = new List<Object>();
        static readonly Dictionary<(Type, string, int), MethodInfo> methods = new Dictionary<(Type, string, int), MethodInfo>();
        internal static bool loading, buildingPrefab;
        internal static string sceneName, pendingScene;
        internal static long frameCount, order;
        static double fixedTime;
        const BindingFlags Instance = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;

        internal static GameObject Root(Object o)
        {
            var t = ((o as GameObject) ?? ((Component)o).gameObject).transform;
            while (t.parent != null) t = t.parent;
            return t.gameObject;
        }

        internal static IEnumerable<GameObject> Tree(GameObject g, bool activeOnly)
        {
            yield return g;
            foreach (var child in g.transform.children.ToList())
                if (!activeOnly || child.gameObject.activeSelf)
                    foreach (var x in Tree(child.gameObject, activeOnly)) yield return x;
        }

        internal static IEnumerable<T> Live<T>() =>
            objects.Where(g => g.activeInHierarchy).SelectMany(g => g.components.OfType<T>()).ToList();

        /// <summary>
        /// Update, FixedUpdate and LateUpdate reach behaviours in the order they woke, unlike
        /// Unity, whose order follows its script execution order settings.
        /// </summary>
        static IEnumerable<Behaviour> Running() =>
            Live<Behaviour>().Where(b => b.awoken && b.enabled).OrderBy(b => b.order).ToList();

        internal static MethodInfo Method(Type type, string name, int args = 0)
        {
            if (methods.TryGetValue((type, name, args), out var found)) return found;
            for (var t = type; t != null && found == null; t = t.BaseType)
                found = t.GetMethods(Instance | BindingFlags.DeclaredOnly).FirstOrDefault(m => m.Name == name && m.GetParameters().Length == args);
            return methods[(type, name, args)] = found;
        }

        internal static void Report(Exception e)
        {
            if (e is TargetInvocationException t && t.InnerException != null) e = t.InnerException;
            Debug.LogError(e.GetType().Name + ": " + e.Message + "\n" + e.StackTrace?.Split('\n').FirstOrDefault()?.Trim());
        }

        internal static bool Call(Component c, string name, params object[] args)
        {
            var m = Method(c.GetType(), name, args.Length);
            if (m == null) return false;
            try { m.Invoke(c, args); } catch (Exception e) { Report(e); }
            return true;
        }

        internal static void SendMessage(GameObject g, string name, object value)
        {
            bool received = false;
            foreach (var b in g.components.OfType<MonoBehaviour>().ToList())
                received |= value == null ? Call(b, name) : Call(b, name, value);
            if (!received) Debug.LogError("SendMessage " + name + " has no receiver!");
        }

        internal static void Message(GameObject g, string name, object arg)
        {
            foreach (var b in g.components.OfType<MonoBehaviour>().ToList()) Call(b, name, arg);
        }

        internal static void InitSerializedEvents(Component c)
        {
            foreach (var f in c.GetType().GetFields(Instance))
                if (typeof(Events.UnityEventBase).IsAssignableFrom(f.FieldType) && f.GetValue(c) == null && (f.IsPublic || f.IsDefined(typeof(SerializeField))))
                    f.SetValue(c, Activator.CreateInstance(f.FieldType));
        }

        internal static void Awaken(Component c)
        {
            if (!(c is Behaviour b) || b.awoken) return;
            b.awoken = true;
            b.order = ++order;
            Call(b, "Awake");
            if (b.enabled && b.gameObject.activeInHierarchy) { Call(b, "OnEnable"); b.Enabled(); }
        }

        static void Awaken(IEnumerable<GameObject> created)
        {
            foreach (var g in created.ToList())
                foreach (var c in g.components.ToList()) if (g.activeInHierarchy) Awaken(c);
        }

        internal static void ActiveChanged(GameObject g, bool active)
        {
            if (loading) return;
            foreach (var o in Tree(g, true).ToList())
                foreach (var b in o.components.OfType<Behaviour>().ToList())
                {
                    if (active && !b.awoken) Awaken(b);
                    else if (b.awoken && b.enabled)
                    {
                        Call(b, active ? "OnEnable" : "OnDisable");
                        if (active) b.Enabled();
                    }
                    if (!active) routines.RemoveAll(r => r.owner == b);
                }
        }

        internal static Coroutine StartCoroutine(Behaviour owner, IEnumerator body, string method)
        {
            if (!owner.gameObject.activeInHierarchy)
            {
                Debug.LogError("Coroutine couldn't be started because the game object '" + owner.name + "' is inactive!");
                return null;
            }
            var r = new Routine { owner = owner, body = body, method = method };
            routines.Add(r);
            Step(r);
            return new Coroutine();
        }

        static void Step(Routine r)
        {
            bool more;
            try { more = r.body.MoveNext(); } catch (Exception e) { Report(e); more = false; }
            if (!more) { routines.Remove(r); return; }
            float time = Time.time, real = Time.realtimeSinceStartup;
            object y = r.body.Current;
            r.frame = frameCount;
            // Any other yielded value, such as WaitForEndOfFrame or a started Coroutine, resumes
            // the routine on the next frame. Unity instead waits for the end of the frame, or for
            // the nested coroutine to finish.
            r.ready = y switch
            {
                WaitForSeconds w => () => Time.time >= time + w.seconds - 1e-4f,
                WaitForSecondsRealtime w => () => Time.realtimeSinceStartup >= real + w.seconds - 1e-4f,
                WWW w => () => w.isDone,
                _ => null
            };
        }

        internal static IEnumerator Later(float seconds, Action action)
        {
            yield return new WaitForSeconds(seconds);
            action();
        }

        internal static void Destroy(Object o)
        {
            if (o != null && !doomed.Contains(o)) doomed.Add(o);
        }

        static void DestroyNow(Object o)
        {
            if (o.destroyed) return;
            if (o is Component c)
            {
                if (c is Behaviour b && b.awoken && b.enabled && c.gameObject.activeInHierarchy) Call(b, "OnDisable");
                if (c is Behaviour d && d.awoken) Call(d, "OnDestroy");
                routines.RemoveAll(r => r.owner == c);
                c.gameObject.components.Remove(c);
                c.destroyed = true;
                return;
            }
            var g = (GameObject)o;
            var tree = Tree(g, false).ToList();
            foreach (var x in tree)
                foreach (var c2 in x.components.ToList()) if (!(c2 is Transform)) DestroyNow(c2);
            g.transform.SetParent(null, false);
            foreach (var x in tree)
            {
                x.destroyed = x.transform.destroyed = true;
                objects.Remove(x);
            }
        }

        static void Flush()
        {
            while (doomed.Count > 0)
            {
                var all = doomed.ToList();
                doomed.Clear();
                all.ForEach(DestroyNow);
            }
        }

        internal static T Instantiate<T>(T original, Transform parent) where T : Object
        {
            var map = new Dictionary<object, object>();
            var src = (original as GameObject) ?? ((Component)(Object)original).gameObject;
            var copy = Clone(src, map);
            foreach (var c in map.Values.OfType<Component>().Where(c => !(c is Transform)))
                Remap(c, map);
            copy.name = src.name + "(Clone)";
            if (parent != null) copy.transform.SetParent(parent, false);
            if (!loading) Awaken(Tree(copy, true));
            return (T)map[original];
        }

        static GameObject Clone(GameObject src, Dictionary<object, object> map)
        {
            var g = src.transform is RectTransform ? new GameObject(src.name, typeof(RectTransform)) : new GameObject(src.name);
            g.activeSelf_ = src.activeSelf_;
            map[src] = g;
            map[src.transform] = g.transform;
            g.transform.localPosition = src.transform.localPosition;
            g.transform.localRotation = src.transform.localRotation;
            g.transform.localScale = src.transform.localScale;
            if (src.transform is RectTransform r) ((RectTransform)g.transform).sizeDelta = r.sizeDelta;
            foreach (var c in src.components.Where(c => !(c is Transform)))
            {
                var copy = c.Copy();
                copy.destroyed = false;
                if (copy is Behaviour b) { b.awoken = b.started = false; }
                g.components.Add(copy);
                map[c] = copy;
            }
            foreach (var child in src.transform.children)
                Clone(child.gameObject, map).transform.SetParent(g.transform, false);
            return g;
        }

        /// <summary>
        /// Only references held directly in fields or in array elements are pointed at the copies.
        /// References inside lists or nested objects keep pointing at the originals, unlike Unity,
        /// which also remaps references in serialized lists.
        /// </summary>
        static void Remap(Component c, Dictionary<object, object> map)
        {
            for (var t = c.GetType(); t != typeof(object); t = t.BaseType)
                foreach (var f in t.GetFields(Instance | BindingFlags.DeclaredOnly))
                {
                    var v = f.GetValue(c);
                    if (v != null && map.TryGetValue(v, out var mapped)) f.SetValue(c, mapped);
                    else if (v is Array a && f.FieldType.IsArray)
                    {
                        var copy = (Array)a.Clone();
                        for (int i = 0; i < copy.Length; i++)
                            if (copy.GetValue(i) is Object o && map.TryGetValue(o, out var m)) copy.SetValue(m, i);
                        f.SetValue(c, copy);
                    }
                }
        }

        static void Starts()
        {
            foreach (var b in Live<Behaviour>().Where(b => b.awoken && b.enabled && !b.started).OrderBy(b => b.order).ToList())
            {
                b.started = true;
                Call(b, "Start");
            }
        }

        static void Each(string name)
        {
            Starts();
            foreach (var b in Running().Where(b => b.started))
                if (b.enabled && b.gameObject.activeInHierarchy && !b.destroyed) Call(b, name);
        }

        internal static void Frame()
        {
            frameCount++;
            // The clocks advance by the fixed FrameTime each frame, not by wall time. In Unity,
            // deltaTime and realtimeSinceStartup follow the real length of each frame.
            Time.realtimeSinceStartup += EngineHost.FrameTime;
            Time.deltaTime = EngineHost.FrameTime * Time.timeScale;
            Time.time += Time.deltaTime;
            fixedTime += Time.deltaTime;
            while (fixedTime >= Time.fixedDeltaTime - 1e-6)
            {
                fixedTime -= Time.fixedDeltaTime;
                float dt = Time.deltaTime;
                Time.deltaTime = Time.fixedDeltaTime;
                Each("FixedUpdate");
                Physics2D.Step(Time.fixedDeltaTime);
                Time.deltaTime = dt;
            }
            Each("Update");
            foreach (var r in routines.ToList())
                if (routines.Contains(r) && r.frame < frameCount && (r.ready == null || r.ready())) Step(r);
            Each("LateUpdate");
            Flush();
            if (pendingScene != null) LoadNow();
            Input.EndFrame();
        }

        static void LoadNow()
        {
            string name = pendingScene;
            pendingScene = null;
            foreach (var g in objects.Where(g => g.transform.parent == null && !g.keep).ToList()) DestroyNow(g);
            Physics2D.contacts.Clear();
            loading = true;
            try { scenes[name](); } finally { loading = false; }
            sceneName = name;
            Awaken(objects);
            Flush();
        }

        internal static void Reset()
        {
            // Only OnApplicationQuit is called, and objects are marked destroyed without OnDisable
            // or OnDestroy, unlike quitting in Unity, which also sends those.
            foreach (var b in Live<Behaviour>().Where(b => b.awoken)) Call(b, "OnApplicationQuit");
            foreach (var g in objects.ToList()) { g.destroyed = true; g.components.ForEach(c => c.destroyed = true); }
            objects.Clear(); routines.Clear(); doomed.Clear(); scenes.Clear(); Physics2D.contacts.Clear();
            sceneName = pendingScene = null;
            fixedTime = 0;
            Time.timeScale = 1;
            MoPubManager.Reset();
        }
    }

    /// <summary>What a host program (or a test) calls to do the engine's part: scenes, prefabs, frames and input.</summary>
    public static class EngineHost
    {
        public const float FrameTime = 0.02f;
        public static string Scene => Engine.sceneName;
        public static void RegisterScene(string name, Action build) => Engine.scenes[name] = build;
        public static GameObject Prefab(Func<GameObject> build)
        {
            Engine.buildingPrefab = true;
            try { return build(); } finally { Engine.buildingPrefab = false; }
        }
        public static void Frame() => Engine.Frame();
        public static void Run(float seconds)
        {
            for (int i = 0; i < Math.Round(seconds / FrameTime); i++) Engine.Frame();
        }
        public static GameObject Find(string name) => Engine.objects.FirstOrDefault(g => g.name == name);
        public static IEnumerable<GameObject> Objects => Engine.objects.ToList();
        public static IEnumerable<T> Shown<T>() => Engine.Live<T>();
        public static void Mouse(bool held, Vector3 position) => Input.SetMouse(held, position);
        public static void Key(KeyCode key) => Input.keys.Add(key);
        public static void Reset() => Engine.Reset();
        /// <summary>Whether a WWW request is still on its way.</summary>
        public static bool Requesting => WWW.pending > 0;
    }
}
