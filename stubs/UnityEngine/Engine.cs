// Stand-in for the Unity engine: the frame loop, script life, coroutines, invokes and scene loading.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine.Events;

namespace UnityEngine
{
    internal static class Engine
    {
        internal sealed class Pending
        {
            internal MonoBehaviour owner;
            internal string method;
            internal double at;
            internal float repeat;
            internal Pending(MonoBehaviour owner, string method, double at, float repeat)
            {
                this.owner = owner; this.method = method; this.at = at; this.repeat = repeat;
            }
        }

        const double Epsilon = 1e-5;
        internal static List<GameObject> objects = new List<GameObject>();
        internal static List<Coroutine> coroutines = new List<Coroutine>();
        internal static List<Pending> invokes = new List<Pending>();
        internal static List<KeyValuePair<Object, double>> toDestroy = new List<KeyValuePair<Object, double>>();
        internal static List<Component> deferred = new List<Component>();
        internal static Dictionary<string, UnityAction> scenes = new Dictionary<string, UnityAction>();
        internal static List<string> buildOrder = new List<string>();
        internal static string activeScene = "", pendingScene;
        internal static int building, frame;
        static readonly Dictionary<string, MethodInfo> methods = new Dictionary<string, MethodInfo>();

        static bool Live(MonoBehaviour s) { return !s.destroyed && s.gameObject.activeInHierarchy && s.enabled; }

        static MethodInfo Find(Type type, string name, bool withValue)
        {
            string key = type.FullName + "." + name + withValue;
            MethodInfo m;
            if (methods.TryGetValue(key, out m)) return m;
            for (Type t = type; t != null && m == null; t = t.BaseType)
            {
                var found = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                    .Where(x => x.Name == name && x.GetParameters().Length <= 1).OrderBy(x => x.GetParameters().Length).ToList();
                m = withValue ? found.LastOrDefault() : found.FirstOrDefault();
            }
            return methods[key] = m;
        }

        /// <summary>Runs the named method; a method that returns an IEnumerator runs as a coroutine, as in Unity.</summary>
        internal static bool Call(MonoBehaviour s, string name, object value = null, bool withValue = false)
        {
            MethodInfo m = Find(s.GetType(), name, withValue);
            if (m == null) return false;
            object r = Run(s, m, value);
            if (r is IEnumerator) StartCoroutine(s, (IEnumerator)r, null);
            return true;
        }

        internal static object Invoke(MonoBehaviour s, string name, object value)
        {
            MethodInfo m = Find(s.GetType(), name, value != null);
            if (m == null) { Debug.Log("No method " + name + " on " + s.GetType().Name); return null; }
            return Run(s, m, value);
        }

        static object Run(MonoBehaviour s, MethodInfo m, object value)
        {
            ParameterInfo[] ps = m.GetParameters();
            object[] args = ps.Length == 0 ? null : new[] { value == null || ps[0].ParameterType.IsInstanceOfType(value) ? value : Convert.ChangeType(value, ps[0].ParameterType) };
            try { return m.Invoke(s, args); }
            catch (TargetInvocationException e)
            {
                Host.Errors.Add(e.InnerException);
                Console.Error.WriteLine(s.GetType().Name + "." + m.Name + ": " + e.InnerException);
                return null;
            }
        }

        internal static void Added(Component c)
        {
            if (building > 0) deferred.Add(c);
            else if (c.gameObject.activeInHierarchy) Wake(c);
        }

        static void Wake(Component c)
        {
            MonoBehaviour s = c as MonoBehaviour;
            if (s == null) { c.OnActivated(); return; }
            if (!s.awoken) { s.awoken = true; Call(s, "Awake"); }
            if (s.enabled && !s.destroyed && s.gameObject.activeInHierarchy) Call(s, "OnEnable");
        }

        static IEnumerable<GameObject> Subtree(GameObject go)
        {
            yield return go;
            foreach (Transform child in go.transform.children.ToArray())
                if (child.gameObject.activeSelf)
                    foreach (GameObject g in Subtree(child.gameObject)) yield return g;
        }

        internal static void Activate(GameObject go)
        {
            foreach (GameObject g in Subtree(go).ToList())
                foreach (Component c in g.components.ToArray())
                    if (!c.destroyed && g.activeInHierarchy) Wake(c);
        }

        internal static void Deactivate(GameObject go)
        {
            foreach (GameObject g in Subtree(go).ToList())
                foreach (MonoBehaviour s in g.GetComponents<MonoBehaviour>())
                {
                    coroutines.RemoveAll(c => c.owner == s);
                    if (s.enabled && s.awoken) Call(s, "OnDisable");
                }
        }

        internal static void EnabledChanged(MonoBehaviour s)
        {
            if (!s.enabled) Call(s, "OnDisable");
            else Wake(s);
        }

        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine, string name)
        {
            if (routine == null) return null;
            if (owner.destroyed || !owner.gameObject.activeInHierarchy)
            {
                Debug.Log("Coroutine couldn't be started because the game object '" + owner.name + "' is inactive!");
                return null;
            }
            var c = new Coroutine { owner = owner, routine = routine, methodName = name };
            coroutines.Add(c);
            Step(c);
            return c;
        }

        static void Step(Coroutine c)
        {
            bool more;
            try { more = c.routine.MoveNext(); }
            catch (Exception e)
            {
                Host.Errors.Add(e);
                Console.Error.WriteLine(c.owner.GetType().Name + " coroutine: " + e);
                more = false;
            }
            if (!more) { coroutines.Remove(c); return; }
            // Only WaitForSeconds delays by time; any other yielded value, a nested IEnumerator or
            // Coroutine included, resumes the next frame, unlike Unity, which waits for a nested
            // routine to finish.
            WaitForSeconds w = c.routine.Current as WaitForSeconds;
            c.resumeFrame = frame + 1;
            c.resumeAt = w == null ? 0 : Time.timeD + w.seconds;
        }

        internal static void Destroy(Object obj, float t) { toDestroy.Add(new KeyValuePair<Object, double>(obj, Time.timeD + t)); }

        internal static void DestroyNow(Object obj)
        {
            if (obj.destroyed) return;
            GameObject go = obj as GameObject;
            if (go != null)
            {
                foreach (Transform child in go.transform.children.ToArray()) DestroyNow(child.gameObject);
                foreach (Component c in go.components.ToArray())
                    if (!(c is Transform)) DestroyNow(c);
                go.transform.Detach();
                go.destroyed = go.transform.destroyed = true;
                objects.Remove(go);
                return;
            }
            Component comp = (Component)obj;
            if (comp is Transform) { DestroyNow(comp.gameObject); return; }
            MonoBehaviour s = comp as MonoBehaviour;
            if (s != null)
            {
                if (s.enabled && s.awoken && s.gameObject.activeInHierarchy) Call(s, "OnDisable");
                if (s.awoken) Call(s, "OnDestroy");
                coroutines.RemoveAll(c => c.owner == s);
                invokes.RemoveAll(p => p.owner == s);
            }
            comp.destroyed = true;
            comp.gameObject.components.Remove(comp);
        }

        internal static void Build(UnityAction layout)
        {
            building++;
            try { layout(); }
            finally { building--; }
            if (building > 0) return;
            List<Component> list = deferred.ToList();
            deferred.Clear();
            foreach (Component c in list)
                if (!c.destroyed && c.gameObject.activeInHierarchy) Wake(c);
        }

        internal static void LoadScene(string name)
        {
            foreach (GameObject go in objects.ToArray())
                if (!go.destroyed && go.transform.parent == null && !go.keep) DestroyNow(go);
            activeScene = name;
            Console.WriteLine("Scene loaded: " + name);
            UnityAction layout;
            if (scenes.TryGetValue(name, out layout)) Build(layout);
            else Debug.Log("Scene '" + name + "' has no layout: it is empty.");
        }

        static List<MonoBehaviour> Scripts()
        {
            return objects.ToArray().SelectMany(go => go.GetComponents<MonoBehaviour>()).ToList();
        }

        internal static void Frame()
        {
            frame++;
            // Time moves by the fixed 0.02-second step each frame, unlike Unity, whose delta
            // follows real time.
            Time.Advance();
            Input.BeginFrame();
            // Scripts get Start, Update and LateUpdate only; FixedUpdate is never called, unlike
            // Unity.
            List<MonoBehaviour> scripts = Scripts();
            foreach (MonoBehaviour s in scripts)
                if (!s.started && Live(s)) { s.started = true; Call(s, "Start"); }
            foreach (MonoBehaviour s in scripts)
                if (s.started && Live(s)) Call(s, "Update");

            foreach (Pending p in invokes.ToArray())
            {
                if (!invokes.Contains(p) || Time.timeD + Epsilon < p.at) continue;
                if (p.repeat < 0) invokes.Remove(p);
                else p.at += Math.Max(p.repeat, 1e-4);
                if (!p.owner.destroyed) Invoke(p.owner, p.method, null);
            }
            foreach (Coroutine c in coroutines.ToArray())
                if (coroutines.Contains(c) && c.resumeFrame <= frame && Time.timeD + Epsilon >= c.resumeAt) Step(c);

            foreach (MonoBehaviour s in scripts)
                if (s.started && Live(s)) Call(s, "LateUpdate");
            // Triggers are resolved here, after LateUpdate, where Unity does so in its fixed step
            // before Update.
            Physics2D.Step();
            CanvasRenderer.Advance();

            foreach (var d in toDestroy.ToArray())
                if (Time.timeD + Epsilon >= d.Value) { toDestroy.Remove(d); DestroyNow(d.Key); }
            if (pendingScene != null)
            {
                string name = pendingScene;
                pendingScene = null;
                LoadScene(name);
            }
        }
    }

    /// <summary>The host's side of the stand-in engine: what Unity's player does for the game.</summary>
    public static class Host
    {
        /// <summary>Every frame advances time by this fixed step.</summary>
        public const float FrameTime = 0.02f;
        public static readonly List<Exception> Errors = new List<Exception>();
        public static string LastUrl { get; internal set; }
        public static bool QuitRequested { get; internal set; }

        /// <summary>Registers a scene's layout under its name; the build index is the order of registration.</summary>
        public static void RegisterScene(string name, UnityAction layout)
        {
            Engine.scenes[name] = layout;
            if (!Engine.buildOrder.Contains(name)) Engine.buildOrder.Add(name);
        }

        /// <summary>Creates objects as a scene load does: their scripts awake once the layout is complete.</summary>
        public static void Build(UnityAction layout) { Engine.Build(layout); }

        public static void Frame() { Engine.Frame(); }

        /// <summary>Runs frames for that many seconds of real time, or until the game quits.</summary>
        public static void Run(float seconds)
        {
            int n = (int)Math.Round(seconds / FrameTime);
            for (int i = 0; i < n && !QuitRequested; i++) Engine.Frame();
        }

        /// <summary>The key goes down in the next frame and up after it.</summary>
        public static void PressKey(KeyCode key) { Input.queued.Add(key); }

        /// <summary>A new empty world: no objects or scenes, time at 0, the saved prefs read from dataPath.</summary>
        public static void Reset(string dataPath)
        {
            foreach (GameObject go in Engine.objects.ToArray()) Engine.DestroyNow(go);
            Engine.objects.Clear(); Engine.coroutines.Clear(); Engine.invokes.Clear(); Engine.toDestroy.Clear();
            Engine.deferred.Clear(); Engine.scenes.Clear(); Engine.buildOrder.Clear();
            Engine.activeScene = ""; Engine.pendingScene = null; Engine.building = 0; Engine.frame = 0;
            Time.Reset();
            Input.Reset();
            Physics2D.Reset();
            CanvasRenderer.Reset();
            Random.rng = new System.Random(1);
            Errors.Clear();
            LastUrl = null;
            QuitRequested = false;
            Application.persistentDataPath = dataPath;
            PlayerPrefs.Load();
        }
    }
}

namespace UnityEngine.Events
{
    public delegate void UnityAction();
}
