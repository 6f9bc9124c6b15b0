// Stand-in for UnityEngine.Transform (engine): hierarchy and local/world position, rotation, scale.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Transform : Component, IEnumerable
    {
        private Transform _parent;
        internal readonly List<Transform> Children = new List<Transform>();
        private Vector3 _localPosition;
        private Quaternion _localRotation = Quaternion.identity;
        private Vector3 _localScale = Vector3.one;

        public Vector3 localPosition { get { return _localPosition; } set { _localPosition = value; } }
        public Quaternion localRotation { get { return _localRotation; } set { _localRotation = value; } }
        public Vector3 localScale { get { return _localScale; } set { _localScale = value; } }
        public Vector3 localEulerAngles { get { return _localRotation.eulerAngles; } set { _localRotation = Quaternion.Euler(value); } }

        public Vector3 position
        {
            get { return _parent == null ? _localPosition : _parent.TransformPoint(_localPosition); }
            set { _localPosition = _parent == null ? value : _parent.InverseTransformPoint(value); }
        }

        public Quaternion rotation
        {
            get { return _parent == null ? _localRotation : _parent.rotation * _localRotation; }
            set { _localRotation = _parent == null ? value : Quaternion.Inverse(_parent.rotation) * value; }
        }

        public Vector3 eulerAngles { get { return rotation.eulerAngles; } set { rotation = Quaternion.Euler(value); } }
        /// <summary>
        /// The per-axis product of the local scales, with rotation ignored; Unity derives
        /// lossyScale from the full world matrix, so a rotated parent with non-uniform scale gives
        /// other values there, and the same goes for localToWorldMatrix below, which is built from
        /// this scale.
        /// </summary>
        public Vector3 lossyScale { get { return _parent == null ? _localScale : Vector3.Scale(_parent.lossyScale, _localScale); } }
        public Vector3 forward { get { return rotation * Vector3.forward; } set { rotation = Quaternion.LookRotation(value); } }
        public Vector3 right { get { return rotation * Vector3.right; } }
        public Vector3 up { get { return rotation * Vector3.up; } }

        public Matrix4x4 localToWorldMatrix { get { return Matrix4x4.TRS(position, rotation, lossyScale); } }

        public Transform parent { get { return _parent; } set { SetParent(value, true); } }
        public Transform root { get { return _parent == null ? this : _parent.root; } }
        public int childCount { get { return Children.Count; } }

        public Transform GetChild(int index) { return Children[index]; }
        /// <summary>
        /// A root always reports 0 here; Unity gives its place among the scene's root objects.
        /// </summary>
        public int GetSiblingIndex() { return _parent == null ? 0 : _parent.Children.IndexOf(this); }
        public void SetSiblingIndex(int index)
        {
            // Roots are not reordered here, while Unity reorders them among the scene's root
            // objects.
            if (_parent == null) return;
            _parent.Children.Remove(this);
            _parent.Children.Insert(Math.Max(0, Math.Min(index, _parent.Children.Count)), this);
        }
        public void SetAsFirstSibling() { SetSiblingIndex(0); }
        public void SetAsLastSibling() { SetSiblingIndex(int.MaxValue); }
        public void DetachChildren() { foreach (Transform c in Children.ToArray()) c.SetParent(null); }
        public bool IsChildOf(Transform p) { for (Transform t = this; t != null; t = t._parent) if (t == p) return true; return false; }

        public void SetParent(Transform p) { SetParent(p, true); }

        public void SetParent(Transform p, bool worldPositionStays)
        {
            if (ReferenceEquals(p, _parent)) return;
            Vector3 pos = position; Quaternion rot = rotation; Vector3 scale = lossyScale;
            SceneManagement.SceneData scene = root.Go.SceneOf;
            if (_parent != null) _parent.Children.Remove(this);
            if (p == null) Go.SceneOf = scene;
            _parent = p;
            if (p != null) p.Children.Add(this);
            Engine.Reparented(Go);
            if (!worldPositionStays) return;
            position = pos; rotation = rot;
            Vector3 ps = p == null ? Vector3.one : p.lossyScale;
            _localScale = new Vector3(Div(scale.x, ps.x), Div(scale.y, ps.y), Div(scale.z, ps.z));
        }

        private static float Div(float a, float b) { return b == 0f ? a : a / b; }

        public void SetPositionAndRotation(Vector3 p, Quaternion r) { position = p; rotation = r; }
        public void SetLocalPositionAndRotation(Vector3 p, Quaternion r) { _localPosition = p; _localRotation = r; }

        public Vector3 TransformPoint(Vector3 p)
        {
            Vector3 inParent = _localRotation * Vector3.Scale(_localScale, p) + _localPosition;
            return _parent == null ? inParent : _parent.TransformPoint(inParent);
        }

        public Vector3 InverseTransformPoint(Vector3 p)
        {
            Vector3 inParent = _parent == null ? p : _parent.InverseTransformPoint(p);
            Vector3 v = Quaternion.Inverse(_localRotation) * (inParent - _localPosition);
            return new Vector3(Div(v.x, _localScale.x), Div(v.y, _localScale.y), Div(v.z, _localScale.z));
        }

        public Vector3 TransformDirection(Vector3 d) { return rotation * d; }
        public Vector3 InverseTransformDirection(Vector3 d) { return Quaternion.Inverse(rotation) * d; }
        public Vector3 TransformVector(Vector3 v) { return TransformPoint(v) - TransformPoint(Vector3.zero); }
        public Vector3 InverseTransformVector(Vector3 v) { return InverseTransformPoint(v) - InverseTransformPoint(Vector3.zero); }

        public void Translate(Vector3 t) { position += rotation * t; }
        public void Translate(Vector3 t, Space space) { position += space == Space.World ? t : rotation * t; }
        public void Translate(float x, float y, float z) { Translate(new Vector3(x, y, z)); }
        public void Rotate(Vector3 euler) { _localRotation = _localRotation * Quaternion.Euler(euler); }
        public void Rotate(Vector3 euler, Space space) { if (space == Space.World) rotation = Quaternion.Euler(euler) * rotation; else Rotate(euler); }
        public void Rotate(float x, float y, float z) { Rotate(new Vector3(x, y, z)); }
        public void Rotate(Vector3 axis, float angle) { _localRotation = _localRotation * Quaternion.AngleAxis(angle, axis); }
        public void RotateAround(Vector3 point, Vector3 axis, float angle)
        {
            Quaternion q = Quaternion.AngleAxis(angle, axis);
            position = point + q * (position - point);
            rotation = q * rotation;
        }
        public void LookAt(Transform target) { LookAt(target.position, Vector3.up); }
        public void LookAt(Vector3 worldPosition) { LookAt(worldPosition, Vector3.up); }
        public void LookAt(Vector3 worldPosition, Vector3 worldUp)
        {
            Vector3 d = worldPosition - position;
            if (d.sqrMagnitude > 0f) rotation = Quaternion.LookRotation(d, worldUp);
        }

        public Transform Find(string n)
        {
            Transform t = this;
            foreach (string part in n.Split('/'))
            {
                t = t.Children.FirstOrDefault(c => c.name == part);
                if (t == null) return null;
            }
            return t;
        }

        public IEnumerator GetEnumerator() { return Children.ToList().GetEnumerator(); }

        internal T ChildComponent<T>(bool includeInactive)
        {
            return Walk(includeInactive).SelectMany(t => t.Go.GetComponents<T>()).FirstOrDefault();
        }

        internal T[] ChildComponents<T>(bool includeInactive)
        {
            return Walk(includeInactive).SelectMany(t => t.Go.GetComponents<T>()).ToArray();
        }

        internal T ParentComponent<T>(bool includeInactive, Type type = null)
        {
            for (Transform t = this; t != null; t = t._parent)
                if (includeInactive || t.Go.activeInHierarchy)
                {
                    object c = t.Go.GetComponent(type ?? typeof(T));
                    if (c != null) return (T)c;
                }
            return default(T);
        }

        internal T[] ParentComponents<T>(bool includeInactive)
        {
            List<T> r = new List<T>();
            for (Transform t = this; t != null; t = t._parent) if (includeInactive || t.Go.activeInHierarchy) r.AddRange(t.Go.GetComponents<T>());
            return r.ToArray();
        }

        internal IEnumerable<Transform> Walk(bool includeInactive)
        {
            if (!includeInactive && !Go.ActiveForQueries) yield break;
            yield return this;
            foreach (Transform c in Children.ToArray())
                foreach (Transform d in c.Walk(includeInactive)) yield return d;
        }

        internal virtual void CopyValues(Transform o)
        {
            _localPosition = o._localPosition; _localRotation = o._localRotation; _localScale = o._localScale;
        }

        internal void CopyFrom(Transform o)
        {
            CopyValues(o);
            _parent = o._parent;
            if (_parent != null) _parent.Children[_parent.Children.IndexOf(o)] = this;
            Children.AddRange(o.Children);
            foreach (Transform c in Children) c._parent = this;
        }
    }

    public enum Space { World = 0, Self = 1 }
}
