// Stands in for the engine's GameObject, Component, Behaviour and MonoBehaviour: components, activity,
// messages found by name, coroutines.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public sealed class GameObject : Object
    {
        [NonSerialized] internal List<Component> components = new List<Component>();
        [NonSerialized] internal bool keep, asset;
        public Transform transform { get; }
        public GameObject gameObject => this;
        public bool activeSelf { get; internal set; } = true;
        /// <summary>
        /// Any string is accepted, whereas Unity throws when the tag is not defined in the tag
        /// manager.
        /// </summary>
        public string tag { get; set; } = "Untagged";
        public int layer { get; set; }

        public GameObject() : this("New Game Object") { }
        public GameObject(string name) : this(name, false) { }
        public GameObject(string name, params Type[] types) : this(name, false)
        {
            foreach (Type t in types) AddComponent(t);
        }
        internal GameObject(string name, bool unused)
        {
            this.name = name;
            transform = new Transform();
            transform.gameObject = this;
            components.Add(transform);
            Engine.objects.Add(this);
        }

        public bool activeInHierarchy
        {
            get
            {
                if (destroyed) return false;
                for (Transform t = transform; t != null; t = t.parentRaw)
                    if (!t.gameObject.activeSelf) return false;
                return !transform.root.gameObject.asset;
            }
        }

        public void SetActive(bool value)
        {
            if (activeSelf == value) return;
            bool was = activeInHierarchy;
            activeSelf = value;
            if (Engine.building) return;
            if (!was && activeInHierarchy) Activate();
            else if (was && !activeInHierarchy) Deactivate();
        }

        internal void Activate()
        {
            foreach (Component c in components.ToArray()) (c as Behaviour)?.Wake();
            foreach (Transform t in transform.children.ToArray())
                if (t.gameObject.activeSelf) t.gameObject.Activate();
        }

        internal void Deactivate()
        {
            foreach (Component c in components.ToArray()) (c as Behaviour)?.Sleep();
            foreach (Transform t in transform.children.ToArray())
                if (t.gameObject.activeSelf) t.gameObject.Deactivate();
        }

        internal Component Attach(Type t)
        {
            var c = (Component)Activator.CreateInstance(t);
            c.gameObject = this;
            components.Add(c);
            return c;
        }

        public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }
        public Component AddComponent(Type t)
        {
            Component c = Attach(t);
            if (activeInHierarchy && !Engine.building) (c as Behaviour)?.Wake();
            return c;
        }

        public T GetComponent<T>() { return (T)(object)GetComponent(typeof(T)); }
        public Component GetComponent(Type t) { return components.FirstOrDefault(c => !c.destroyed && t.IsInstanceOfType(c)); }
        public T[] GetComponents<T>() { return components.Where(c => !c.destroyed && c is T).Cast<T>().ToArray(); }
        public T GetComponentInChildren<T>(bool includeInactive = false) { return GetComponentsInChildren<T>(includeInactive).FirstOrDefault(); }
        public T[] GetComponentsInChildren<T>(bool includeInactive = false)
        {
            var list = new List<T>();
            Gather(this, includeInactive, list);
            return list.ToArray();
        }
        static void Gather<T>(GameObject go, bool inactive, List<T> list)
        {
            if (!inactive && !go.activeSelf) return;
            list.AddRange(go.GetComponents<T>());
            foreach (Transform t in go.transform.children) Gather(t.gameObject, inactive, list);
        }
        public T GetComponentInParent<T>()
        {
            for (Transform t = transform; t != null; t = t.parentRaw)
            {
                T c = t.gameObject.GetComponent<T>();
                if (c != null) return c;
            }
            return default;
        }
        public bool CompareTag(string t) { return tag == t; }

        public static GameObject Find(string name)
        {
            return Engine.objects.FirstOrDefault(g => !g.destroyed && g.name == name && g.activeInHierarchy);
        }
    }

    public class Component : Object
    {
        [NonSerialized] internal GameObject go;
        public GameObject gameObject { get { return go; } internal set { go = value; } }
        public Transform transform => go.transform;
        public override string name { get { return go.name; } set { go.name = value; } }
        public string tag { get { return go.tag; } set { go.tag = value; } }
        public T GetComponent<T>() { return go.GetComponent<T>(); }
        public Component GetComponent(Type t) { return go.GetComponent(t); }
        public T[] GetComponents<T>() { return go.GetComponents<T>(); }
        public T GetComponentInChildren<T>(bool includeInactive = false) { return go.GetComponentInChildren<T>(includeInactive); }
        public T[] GetComponentsInChildren<T>(bool includeInactive = false) { return go.GetComponentsInChildren<T>(includeInactive); }
        public T GetComponentInParent<T>() { return go.GetComponentInParent<T>(); }
        public bool CompareTag(string t) { return go.tag == t; }
    }

    public class Behaviour : Component
    {
        [SerializeField] bool m_Enabled = true;
        [NonSerialized] internal bool awoken, live, started;
        public bool enabled
        {
            get { return m_Enabled; }
            set
            {
                if (m_Enabled == value) return;
                m_Enabled = value;
                if (!awoken || !go.activeInHierarchy) return;
                if (value) Wake(); else Sleep();
            }
        }
        public bool isActiveAndEnabled => live;

        internal void Wake()
        {
            if (destroyed) return;
            if (!awoken)
            {
                awoken = true;
                Engine.Send(this, "Awake");
                if (!go.activeInHierarchy) return;
            }
            if (m_Enabled && !live)
            {
                live = true;
                Engine.Send(this, "OnEnable");
                if (!started) Engine.pendingStart.Add(this);
            }
        }

        internal void Sleep()
        {
            if (!live) return;
            live = false;
            if (this is MonoBehaviour mb && !go.activeInHierarchy) mb.StopAllCoroutines();
            Engine.Send(this, "OnDisable");
        }
    }

    public class MonoBehaviour : Behaviour
    {
        [NonSerialized] internal List<Coroutine> routines = new List<Coroutine>();

        public Coroutine StartCoroutine(IEnumerator routine)
        {
            var co = new Coroutine(this, routine);
            if (!go.activeInHierarchy)
            {
                Debug.Log("Coroutine couldn't be started because the game object '" + name + "' is inactive!");
                co.done = true;
                return co;
            }
            routines.Add(co);
            co.Step();
            return co;
        }
        public Coroutine StartCoroutine(string method) { return StartCoroutine((IEnumerator)Engine.Send(this, method)); }
        public void StopCoroutine(Coroutine co) { if (co != null) { co.done = true; routines.Remove(co); } }
        public void StopCoroutine(IEnumerator routine) { foreach (Coroutine co in routines.Where(c => c.Runs(routine)).ToArray()) StopCoroutine(co); }
        /// <summary>
        /// Does nothing in this stub, whereas in Unity it stops coroutines started with
        /// StartCoroutine(string) under that method name.
        /// </summary>
        public void StopCoroutine(string method) { }
        public void StopAllCoroutines() { foreach (Coroutine co in routines.ToArray()) StopCoroutine(co); }
        /// <summary>
        /// Runs as a coroutine, so StopAllCoroutines cancels a pending Invoke. In Unity,
        /// StopAllCoroutines leaves Invoke alone, and CancelInvoke stops it.
        /// </summary>
        public void Invoke(string method, float time) { StartCoroutine(Delay(method, time)); }
        IEnumerator Delay(string method, float time)
        {
            yield return new WaitForSeconds(time);
            Engine.Send(this, method);
        }
        public static void print(object message) { Debug.Log(message); }
    }
}
