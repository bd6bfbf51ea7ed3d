// Stands in for the engine's Transform: parent and children, local and world pose.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Transform : Component, IEnumerable
    {
        [NonSerialized] internal Transform parentRaw;
        [NonSerialized] internal List<Transform> children = new List<Transform>();
        public Vector3 localPosition { get; set; }
        public Quaternion localRotation { get; set; } = Quaternion.identity;
        public Vector3 localScale { get; set; } = Vector3.one;

        public Transform parent { get { return parentRaw; } set { SetParent(value, true); } }
        public Transform root { get { Transform t = this; while (t.parentRaw != null) t = t.parentRaw; return t; } }
        public int childCount => children.Count;
        public Transform GetChild(int i) { return children[i]; }
        public IEnumerator GetEnumerator() { return children.ToList().GetEnumerator(); }
        /// <summary>
        /// Only direct children whose name equals n are matched in this stub; the engine's Find
        /// also takes a slash-separated path such as a/b and walks down it.
        /// </summary>
        public Transform Find(string n) { return children.FirstOrDefault(c => c.name == n); }

        public void SetParent(Transform p) { SetParent(p, true); }
        public void SetParent(Transform p, bool worldPositionStays)
        {
            Vector3 wp = position, ws = lossyScale;
            Quaternion wr = rotation;
            Transform old = parentRaw;
            bool before = gameObject.activeInHierarchy;
            if (old != null) old.children.Remove(this);
            parentRaw = p;
            if (p != null) p.children.Add(this);
            if (worldPositionStays)
            {
                position = wp;
                rotation = wr;
                Vector3 ps = p != null ? p.lossyScale : Vector3.one;
                localScale = new Vector3(Div(ws.x, ps.x), Div(ws.y, ps.y), Div(ws.z, ps.z));
            }
            if (old != null) Engine.Send(old, "OnTransformChildrenChanged");
            if (p != null) Engine.Send(p, "OnTransformChildrenChanged");
            if (Engine.building) return;
            if (!before && gameObject.activeInHierarchy) gameObject.Activate();
            else if (before && !gameObject.activeInHierarchy) gameObject.Deactivate();
        }
        static float Div(float a, float b) { return b == 0 ? a : a / b; }

        public Vector3 position
        {
            get { return parentRaw == null ? localPosition : parentRaw.TransformPoint(localPosition); }
            set { localPosition = parentRaw == null ? value : parentRaw.InverseTransformPoint(value); }
        }
        public Quaternion rotation
        {
            get { return parentRaw == null ? localRotation : parentRaw.rotation * localRotation; }
            set { localRotation = parentRaw == null ? value : Quaternion.Inverse(parentRaw.rotation) * value; }
        }
        public Vector3 eulerAngles { get { return rotation.eulerAngles; } set { rotation = Quaternion.Euler(value); } }
        public Vector3 localEulerAngles { get { return localRotation.eulerAngles; } set { localRotation = Quaternion.Euler(value); } }
        /// <summary>
        /// This stub multiplies parent scales axis by axis and ignores rotation, while the engine's
        /// lossyScale also folds in the rotation of scaled parents, so the two differ under a
        /// rotated, non-uniformly scaled parent.
        /// </summary>
        public Vector3 lossyScale { get { return parentRaw == null ? localScale : Vector3.Scale(parentRaw.lossyScale, localScale); } }
        public Vector3 right => rotation * Vector3.right;
        public Vector3 up => rotation * Vector3.up;
        public Vector3 forward => rotation * Vector3.forward;

        public Vector3 TransformPoint(Vector3 p)
        {
            Vector3 v = localPosition + localRotation * Vector3.Scale(localScale, p);
            return parentRaw == null ? v : parentRaw.TransformPoint(v);
        }
        public Vector3 InverseTransformPoint(Vector3 p)
        {
            if (parentRaw != null) p = parentRaw.InverseTransformPoint(p);
            Vector3 v = Quaternion.Inverse(localRotation) * (p - localPosition);
            return new Vector3(Div(v.x, localScale.x), Div(v.y, localScale.y), Div(v.z, localScale.z));
        }
        public void Rotate(Vector3 euler) { localRotation = localRotation * Quaternion.Euler(euler); }
        public void Rotate(float x, float y, float z) { Rotate(new Vector3(x, y, z)); }
        public void Rotate(Vector3 axis, float angle) { localRotation = localRotation * Quaternion.AngleAxis(angle, axis); }
    }
}
