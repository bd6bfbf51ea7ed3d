// Stands in for the engine's player loop, coroutines, time, input, logging, PlayerPrefs, Resources
// and scene loading. Engine is the side that the host drives: it registers scenes and prefabs,
// feeds input and runs frames.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using LitJson;

namespace UnityEngine
{
    public static class Engine
    {
        internal static List<GameObject> objects = new List<GameObject>();
        internal static List<Behaviour> pendingStart = new List<Behaviour>();
        static List<(Object, float)> doomed = new List<(Object, float)>();
        static Dictionary<string, Action> scenes = new Dictionary<string, Action>();
        static Dictionary<string, GameObject> prefabs = new Dictionary<string, GameObject>();
        static Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();
        static string nextScene;
        internal static bool building;
        public static float Step = 1f / 60f;
        public static string ResourcesPath = Path.Combine(AppContext.BaseDirectory, "Resources");
        public static string PrefsPath = Environment.GetEnvironmentVariable("PLAYERPREFS_FILE") ?? "playerprefs.json";
        public static string ActiveScene { get; private set; } = "";

        public static void RegisterScene(string name, Action build) { scenes[name] = build; }
        public static void RegisterPrefab(string name, GameObject prefab)
        {
            prefab.transform.root.gameObject.asset = true;
            prefabs[name] = prefab;
        }
        public static GameObject Prefab(string name) { return prefabs.TryGetValue(name, out GameObject g) ? g : null; }
        public static void MakeAsset(GameObject go) { go.asset = true; }
        public static Object LoadAsset(string file)
        {
            return file.EndsWith(".wav") ? AudioClip.Load(file) : (Object)Texture2D.Load(file);
        }

        public static void Reset()
        {
            foreach (GameObject g in objects.ToArray()) Kill(g);
            objects.Clear(); pendingStart.Clear(); doomed.Clear(); scenes.Clear(); prefabs.Clear();
            nextScene = null;
            ActiveScene = "";
            Time.Reset();
            Input.Clear();
            PlayerPrefs.data = null;
        }

        public static IEnumerable<GameObject> Roots()
        {
            return objects.Where(g => !g.destroyed && g.transform.parentRaw == null && !g.asset).ToArray();
        }

        public static void LoadScene(string name)
        {
            foreach (GameObject g in Roots())
                if (!g.keep) Kill(g);
            ActiveScene = name;
            if (!scenes.TryGetValue(name, out Action build))
            {
                Debug.Log("Scene '" + name + "' couldn't be loaded");
                return;
            }
            Build(build);
        }

        public static void Build(Action build)
        {
            building = true;
            try { build(); }
            finally { building = false; }
            foreach (GameObject g in Roots())
                if (g.activeInHierarchy) g.Activate();
        }

        public static void Frame()
        {
            Time.Advance();
            while (Time.fixedTime + Time.fixedDeltaTime <= Time.time)
            {
                Time.fixedTime += Time.fixedDeltaTime;
                Rigidbody2D.Simulate(Time.fixedDeltaTime);
                Broadcast("FixedUpdate");
            }
            RunStarts();
            Broadcast("Update");
            foreach (MonoBehaviour mb in Live().OfType<MonoBehaviour>())
                foreach (Coroutine co in mb.routines.ToArray())
                    if (co.frame < Time.frameCount) co.Step();
            RunStarts();
            Broadcast("LateUpdate");
            Input.EndFrame();
            foreach (var d in doomed.Where(d => d.Item2 <= Time.time).ToArray())
            {
                doomed.Remove(d);
                Kill(d.Item1);
            }
            if (nextScene != null)
            {
                string s = nextScene;
                nextScene = null;
                LoadScene(s);
            }
        }

        internal static void Load(string name) { nextScene = name; }

        static void RunStarts()
        {
            while (pendingStart.Count > 0)
            {
                Behaviour b = pendingStart[0];
                pendingStart.RemoveAt(0);
                if (b.started || !b.live || b.destroyed) continue;
                b.started = true;
                object r = Send(b, "Start");
                if (r is IEnumerator e && b is MonoBehaviour mb) mb.StartCoroutine(e);
            }
        }

        static IEnumerable<Behaviour> Live()
        {
            return objects.ToArray().Where(g => g.activeInHierarchy).SelectMany(g => g.components.ToArray()).OfType<Behaviour>().Where(b => b.live).ToArray();
        }

        static void Broadcast(string message)
        {
            foreach (Behaviour b in Live())
                if (b.live && b.started && !b.destroyed) Send(b, message);
        }

        public static void SendMessage(GameObject go, string message, params object[] args)
        {
            foreach (Behaviour b in go.components.OfType<Behaviour>().Where(b => b.live).ToArray()) Send(b, message, args);
        }

        internal static object Send(Component c, string message, params object[] args)
        {
            if (c is Transform)
            {
                if (c.go.activeInHierarchy) SendMessage(c.go, message, args);
                return null;
            }
            MethodInfo m = Find(c.GetType(), message);
            if (m == null) return null;
            object[] pass = m.GetParameters().Length == args.Length ? args : new object[m.GetParameters().Length];
            try { return m.Invoke(c, pass); }
            catch (TargetInvocationException e) { Debug.LogException(e.InnerException); return null; }
        }

        static MethodInfo Find(Type t, string name)
        {
            if (methods.TryGetValue((t, name), out MethodInfo m)) return m;
            for (Type b = t; b != null && m == null; b = b.BaseType)
                m = b.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly).FirstOrDefault(x => x.Name == name);
            return methods[(t, name)] = m;
        }

        internal static void Later(Object obj, float t) { doomed.Add((obj, Time.time + t)); }

        internal static void Kill(Object obj)
        {
            if (obj == null) return;
            if (obj is GameObject go)
            {
                if (go.activeInHierarchy) go.Deactivate();
                foreach (Transform ch in go.transform.children.ToArray()) Kill(ch.gameObject);
                foreach (Component c in go.components.ToArray()) Kill(c);
                go.destroyed = true;
                objects.Remove(go);
                Transform p = go.transform.parentRaw;
                if (p != null)
                {
                    p.children.Remove(go.transform);
                    go.transform.parentRaw = null;
                    Send(p, "OnTransformChildrenChanged");
                }
                return;
            }
            if (obj is Behaviour b)
            {
                b.Sleep();
                if (b is MonoBehaviour mb) mb.StopAllCoroutines();
                if (b.awoken) Send(b, "OnDestroy");
            }
            if (obj is Component comp && !(obj is Transform))
            {
                comp.go.components.Remove(comp);
            }
            obj.destroyed = true;
        }
    }

    public class YieldInstruction { }
    public sealed class WaitForEndOfFrame : YieldInstruction { }
    public sealed class WaitForFixedUpdate : YieldInstruction { }
    public sealed class WaitForSeconds : YieldInstruction
    {
        internal float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }
    public sealed class WaitWhile : YieldInstruction
    {
        internal Func<bool> predicate;
        public WaitWhile(Func<bool> predicate) { this.predicate = predicate; }
    }
    public sealed class WaitUntil : YieldInstruction
    {
        internal Func<bool> predicate;
        public WaitUntil(Func<bool> predicate) { this.predicate = predicate; }
    }

    public sealed class Coroutine : YieldInstruction
    {
        MonoBehaviour owner;
        Stack<IEnumerator> stack = new Stack<IEnumerator>();
        object wait;
        float until;
        internal int frame;
        internal bool done;

        internal Coroutine(MonoBehaviour owner, IEnumerator routine)
        {
            this.owner = owner;
            if (routine != null) stack.Push(routine);
        }

        internal bool Runs(IEnumerator routine) { return stack.Contains(routine); }

        bool Ready()
        {
            switch (wait)
            {
                case WaitForSeconds _: return Time.time >= until;
                case WaitWhile w: return !w.predicate();
                case WaitUntil u: return u.predicate();
                case Coroutine c: return c.done;
                // WaitForEndOfFrame, WaitForFixedUpdate and null all land here, so each resumes in
                // the coroutine pass of the next Frame, after Update. Unity resumes
                // WaitForEndOfFrame at the end of the same frame and WaitForFixedUpdate after the
                // next physics step.
                default: return true;
            }
        }

        internal void Step()
        {
            frame = Time.frameCount;
            while (!done)
            {
                if (!Ready()) return;
                wait = null;
                if (stack.Count == 0) { Finish(); return; }
                IEnumerator top = stack.Peek();
                bool more;
                try { more = top.MoveNext(); }
                catch (Exception e) { Debug.LogException(e); Finish(); return; }
                if (done) return;
                if (!more) { stack.Pop(); continue; }
                object cur = top.Current;
                if (cur is IEnumerator nested) { stack.Push(nested); continue; }
                wait = cur;
                if (cur is WaitForSeconds ws) until = Time.time + ws.seconds;
                return;
            }
        }

        void Finish()
        {
            done = true;
            owner.routines.Remove(this);
        }
    }

    public static class Time
    {
        public static float time { get; private set; }
        public static float deltaTime { get; private set; }
        public static float unscaledDeltaTime { get; private set; }
        public static float unscaledTime { get; private set; }
        public static float fixedDeltaTime { get; set; } = 0.02f;
        public static float fixedTime { get; internal set; }
        public static float timeScale { get; set; } = 1f;
        public static int frameCount { get; private set; }
        public static int captureFramerate { get; set; }

        internal static void Advance()
        {
            frameCount++;
            // Each frame advances by the fixed Engine.Step (1/60 s by default) unless
            // captureFramerate is set, never by wall-clock time as in Unity. With fixedDeltaTime
            // 0.02, frame 1 (time 0.0167) runs no FixedUpdate and frames 2 to 5 run one each.
            unscaledDeltaTime = captureFramerate > 0 ? 1f / captureFramerate : Engine.Step;
            unscaledTime += unscaledDeltaTime;
            deltaTime = unscaledDeltaTime * timeScale;
            time += deltaTime;
        }

        internal static void Reset()
        {
            time = deltaTime = unscaledDeltaTime = unscaledTime = fixedTime = 0;
            frameCount = captureFramerate = 0;
            timeScale = 1;
            fixedDeltaTime = 0.02f;
        }
    }

    public enum KeyCode
    {
        None, Backspace, Tab, Return, Escape, Space,
        Alpha0, Alpha1, Alpha2, Alpha3, Alpha4, Alpha5, Alpha6, Alpha7, Alpha8, Alpha9,
        A, B, C, D, E, F, G, H, I, J, K, L, M, N, O, P, Q, R, S, T, U, V, W, X, Y, Z,
        UpArrow, DownArrow, RightArrow, LeftArrow, LeftShift, RightShift, Mouse0, Mouse1
    }

    public static class Input
    {
        static HashSet<KeyCode> held = new HashSet<KeyCode>(), down = new HashSet<KeyCode>();
        static bool[] buttons = new bool[3];
        public static Vector3 mousePosition { get; set; }

        public static bool GetKey(KeyCode k) { return held.Contains(k); }
        public static bool GetKeyDown(KeyCode k) { return down.Contains(k); }
        public static bool GetMouseButton(int b) { return buttons[b]; }

        /// <summary>
        /// A pressed key counts as held only in the frame it was pressed, because EndFrame removes
        /// it from held along with down, and there is no release call. In Unity, GetKey stays true
        /// until the key is released.
        /// </summary>
        public static void Press(KeyCode k) { held.Add(k); down.Add(k); }
        public static void SetMouseButton(int b, bool on) { buttons[b] = on; }
        internal static void EndFrame() { held.ExceptWith(down); down.Clear(); }
        internal static void Clear() { held.Clear(); down.Clear(); buttons = new bool[3]; mousePosition = Vector3.zero; }
    }

    public static class Debug
    {
        public static void Log(object message) { Console.WriteLine(message); }
        /// <summary>
        /// Warnings and errors print like plain logs, with no level marker, whereas Unity tags them
        /// by log type.
        /// </summary>
        public static void LogWarning(object message) { Console.WriteLine(message); }
        public static void LogError(object message) { Console.WriteLine(message); }
        public static void LogException(Exception e) { Console.WriteLine(e); }
    }

    public static class Application
    {
        /// <summary>
        /// Only logs the address, whereas Unity opens it.
        /// </summary>
        public static void OpenURL(string url) { Debug.Log("OpenURL: " + url); }
    }

    public static class PlayerPrefs
    {
        internal static Dictionary<string, string> data;

        static Dictionary<string, string> Data()
        {
            if (data == null)
                data = File.Exists(Engine.PrefsPath) ? JsonMapper.ToObject<Dictionary<string, string>>(File.ReadAllText(Engine.PrefsPath)) : new Dictionary<string, string>();
            return data;
        }
        static void Put(string key, string value)
        {
            Data()[key] = value;
            // Every set rewrites the whole JSON file at once, whereas Unity keeps changes in
            // memory until PlayerPrefs.Save or quit.
            File.WriteAllText(Engine.PrefsPath, JsonMapper.ToJson(data));
        }

        public static bool HasKey(string key) { return Data().ContainsKey(key); }
        public static string GetString(string key, string def = "") { return Data().TryGetValue(key, out string v) ? v : def; }
        public static void SetString(string key, string value) { Put(key, value); }
        /// <summary>
        /// All types share one string map, so GetString returns the text of a stored float and
        /// GetFloat parses whatever string is stored, throwing FormatException on text that is not
        /// a number. Unity keeps the types apart and returns the default on a type mismatch.
        /// </summary>
        public static float GetFloat(string key, float def = 0) { return Data().TryGetValue(key, out string v) ? float.Parse(v, System.Globalization.CultureInfo.InvariantCulture) : def; }
        public static void SetFloat(string key, float value) { Put(key, value.ToString("R", System.Globalization.CultureInfo.InvariantCulture)); }
    }

    public static class Resources
    {
        public static Object Load(string path)
        {
            GameObject prefab = Engine.Prefab(path);
            if (prefab != null) return prefab;
            string full = Path.Combine(Engine.ResourcesPath, path);
            if (File.Exists(full + ".json")) return new TextAsset(File.ReadAllText(full + ".json"));
            if (File.Exists(full + ".txt")) return new TextAsset(File.ReadAllText(full + ".txt"));
            if (File.Exists(full + ".wav")) return AudioClip.Load(full + ".wav");
            if (File.Exists(full + ".png")) return Texture2D.Load(full + ".png");
            return null;
        }
        public static T Load<T>(string path) where T : Object
        {
            Object o = Load(path);
            if (o is GameObject g && typeof(Component).IsAssignableFrom(typeof(T))) return (T)(object)g.GetComponent(typeof(T));
            return o as T;
        }
    }
}

namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        public string name;
    }

    public static class SceneManager
    {
        public static void LoadScene(string name) { Engine.Load(name); }
        public static Scene GetActiveScene() { return new Scene { name = Engine.ActiveScene }; }
    }
}
