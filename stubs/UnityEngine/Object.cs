// Stands in for the engine's object model: Object, GameObject, Component, Behaviour, MonoBehaviour,
// the inspector attributes, and Instantiate's deep copy of a hierarchy.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    [Flags] public enum HideFlags { None = 0, HideInHierarchy = 1, HideInInspector = 2, DontSave = 4, NotEditable = 8, HideAndDontSave = 61 }

    [AttributeUsage(AttributeTargets.Field)] public class SerializeField : Attribute { }
    [AttributeUsage(AttributeTargets.Field)] public class HideInInspector : Attribute { }
    [AttributeUsage(AttributeTargets.Field)] public class MultilineAttribute : Attribute { public MultilineAttribute() { } public MultilineAttribute(int lines) { } }
    [AttributeUsage(AttributeTargets.Class)] public class ExecuteInEditMode : Attribute { }
    [AttributeUsage(AttributeTargets.Class)] public class CreateAssetMenuAttribute : Attribute { public string menuName; public string fileName; }

    public class Object
    {
        internal bool destroyed;
        string objname;
        public virtual string name { get { return objname; } set { objname = value; } }
        public HideFlags hideFlags { get; set; }

        public static bool operator ==(Object a, Object b)
        {
            bool an = ReferenceEquals(a, null) || a.destroyed, bn = ReferenceEquals(b, null) || b.destroyed;
            if (an || bn) return an && bn;
            return ReferenceEquals(a, b);
        }
        public static bool operator !=(Object a, Object b) { return !(a == b); }
        public static implicit operator bool(Object o) { return o != null; }
        public override bool Equals(object o) { return o is Object ob ? this == ob : o == null && this == null; }
        public override int GetHashCode() { return System.Runtime.CompilerServices.RuntimeHelpers.GetHashCode(this); }
        public override string ToString() { return name; }
        /// <summary>
        /// The value is the runtime's reference hash code, which is not guaranteed to be unique,
        /// unlike Unity's instance IDs.
        /// </summary>
        public int GetInstanceID() { return GetHashCode(); }

        public static T Instantiate<T>(T original) where T : Object { return (T)Copy(original, null, null, false); }
        public static T Instantiate<T>(T original, Transform parent) where T : Object { return (T)Copy(original, parent, null, false); }
        public static T Instantiate<T>(T original, Transform parent, bool worldPositionStays) where T : Object { return (T)Copy(original, parent, null, worldPositionStays); }
        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object { return (T)Copy(original, null, (position, rotation), true); }
        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation, Transform parent) where T : Object { return (T)Copy(original, parent, (position, rotation), true); }

        static Object Copy(Object original, Transform parent, (Vector3, Quaternion)? pose, bool worldStays)
        {
            GameObject src = original as GameObject ?? (original as Component)?.gameObject;
            if (src == null)
            {
                var plain = (Object)Activator.CreateInstance(original.GetType());
                Cloner.CopyFields(original, plain, new Dictionary<object, object>());
                plain.name = original.name + "(Clone)";
                return plain;
            }
            var map = new Dictionary<object, object>();
            GameObject copy = Cloner.CloneTree(src, map);
            copy.name = src.name + "(Clone)";
            Transform t = copy.transform;
            if (pose.HasValue)
            {
                if (parent != null) t.SetParent(parent, true);
                t.position = pose.Value.Item1;
                t.rotation = pose.Value.Item2;
            }
            else if (parent != null) t.SetParent(parent, worldStays);
            Cloner.Wake(copy);
            return original is GameObject ? copy : (Object)map[original];
        }

        public static void Destroy(Object obj) { Destroy(obj, 0); }
        public static void Destroy(Object obj, float t)
        {
            if (obj == null) return;
            Engine.Later(obj, t);
        }
        public static void DestroyImmediate(Object obj) { Engine.Kill(obj); }
        /// <summary>
        /// This stub marks the root of any object's hierarchy to be kept, whereas Unity keeps only
        /// root objects and ignores the call, with a warning, for a child.
        /// </summary>
        public static void DontDestroyOnLoad(Object obj)
        {
            GameObject go = obj as GameObject ?? (obj as Component)?.gameObject;
            if (go != null) go.transform.root.gameObject.keep = true;
        }
        public static T FindObjectOfType<T>() where T : Object { return FindObjectsOfType<T>().FirstOrDefault(); }
        public static T[] FindObjectsOfType<T>() where T : Object
        {
            return Engine.Roots().SelectMany(g => g.GetComponentsInChildren<T>()).ToArray();
        }
    }

    public class ScriptableObject : Object { }

    static class Cloner
    {
        public static GameObject CloneTree(GameObject src, Dictionary<object, object> map)
        {
            var go = new GameObject(src.name, false);
            map[src] = go;
            go.activeSelf = src.activeSelf;
            go.tag = src.tag;
            go.layer = src.layer;
            go.hideFlags = src.hideFlags;
            var pairs = new List<(Component, Component)>();
            Collect(src, go, map, pairs);
            foreach (var (a, b) in pairs) CopyFields(a, b, map);
            return go;
        }

        static void Collect(GameObject src, GameObject go, Dictionary<object, object> map, List<(Component, Component)> pairs)
        {
            foreach (Component c in src.components)
            {
                Component n = c is Transform ? go.transform : go.Attach(c.GetType());
                map[c] = n;
                pairs.Add((c, n));
            }
            foreach (Transform ch in src.transform.children)
            {
                var cg = new GameObject(ch.gameObject.name, false);
                map[ch.gameObject] = cg;
                cg.activeSelf = ch.gameObject.activeSelf;
                cg.tag = ch.gameObject.tag;
                cg.layer = ch.gameObject.layer;
                cg.hideFlags = ch.gameObject.hideFlags;
                cg.transform.parentRaw = go.transform;
                go.transform.children.Add(cg.transform);
                Collect(ch.gameObject, cg, map, pairs);
            }
        }

        /// <summary>
        /// Every non-static, non-readonly field of a type from the engine assembly is copied,
        /// private or not. For other types only public fields and fields marked SerializeField are
        /// copied.
        /// </summary>
        public static bool Serialized(FieldInfo f, bool engineType)
        {
            if (f.IsStatic || f.IsInitOnly || f.IsNotSerialized || f.IsLiteral) return false;
            return f.IsPublic || engineType || f.GetCustomAttribute<SerializeField>() != null;
        }

        public static void CopyFields(object from, object to, Dictionary<object, object> map)
        {
            for (Type t = from.GetType(); t != null && t != typeof(object) && t != typeof(Object) && t != typeof(Component); t = t.BaseType)
            {
                bool engineType = t.Assembly == typeof(Object).Assembly;
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (!Serialized(f, engineType)) continue;
                    object v = Value(f.GetValue(from), map);
                    if (v != Skip) f.SetValue(to, v);
                }
            }
            if (from is Object a && to is Object b && !(from is Component)) b.hideFlags = a.hideFlags;
        }

        static readonly object Skip = new object();

        public static object Value(object v, Dictionary<object, object> map)
        {
            if (v == null) return null;
            if (v is Object o) return map.TryGetValue(o, out object m) ? m : v;
            Type t = v.GetType();
            if (t.IsPrimitive || t.IsEnum || v is string || v is Delegate) return v;
            if (v is Array arr)
            {
                var na = Array.CreateInstance(t.GetElementType(), arr.Length);
                for (int i = 0; i < arr.Length; i++) na.SetValue(Value(arr.GetValue(i), map), i);
                return na;
            }
            if (v is IList list && t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>))
            {
                var nl = (IList)Activator.CreateInstance(t);
                foreach (object e in list) nl.Add(Value(e, map));
                return nl;
            }
            if (t.IsValueType) return v;
            if ((t.Namespace ?? "").StartsWith("System") || !t.IsSerializable && t.Assembly != typeof(Object).Assembly) return Skip;
            object n = Activator.CreateInstance(t, true);
            CopyFields(v, n, map);
            return n;
        }

        public static void Wake(GameObject go)
        {
            if (go.activeInHierarchy && !Engine.building) go.Activate();
        }
    }
}
