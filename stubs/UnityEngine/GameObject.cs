// Stand-in for UnityEngine.GameObject (engine): components, active state, tag, layer, scene.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    public sealed class GameObject : Object
    {
        internal readonly List<Component> Components = new List<Component>();
        internal Transform Tf;
        internal SceneData SceneOf;
        private bool _activeSelf = true;

        public GameObject() : this("New Game Object") { }

        public GameObject(string name, params Type[] components)
        {
            this.name = name;
            Tf = components.Any(t => typeof(RectTransform).IsAssignableFrom(t)) ? new RectTransform() : new Transform();
            Tf.Go = this;
            Components.Add(Tf);
            Engine.Register(this);
            foreach (Type t in components) if (!typeof(Transform).IsAssignableFrom(t)) AddComponent(t);
        }

        public Transform transform { get { return Tf; } }
        public GameObject gameObject { get { return this; } }
        /// <summary>
        /// Accepts any string; Unity rejects a tag that is not defined in the project.
        /// </summary>
        public string tag { get; set; } = "Untagged";
        /// <summary>
        /// Any int is kept; Unity only takes layers 0 to 31.
        /// </summary>
        public int layer { get; set; }
        public bool isStatic { get; set; }
        public bool activeSelf { get { return _activeSelf; } }
        public bool activeInHierarchy { get { return _activeSelf && !Destroyed && (Tf.parent == null || Tf.parent.gameObject.activeInHierarchy); } }

        // The inactive holder of loaded assets: its assets never run, yet queries on an asset see its own objects as active, as on a prefab asset.
        internal bool IsAssetHolder;

        internal bool ActiveForQueries { get { return _activeSelf && !Destroyed && (Tf.parent == null || Tf.parent.gameObject.IsAssetHolder || Tf.parent.gameObject.ActiveForQueries); } }
        public Scene scene { get { Transform r = Tf.root; return new Scene(r.gameObject.SceneOf); } }

        public void SetActive(bool value)
        {
            if (_activeSelf == value) return;
            _activeSelf = value;
            Engine.Refresh(this);
        }

        public bool CompareTag(string t) { return tag == t; }

        public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }

        public Component AddComponent(Type type) { return AddComponent(type, true); }

        internal Component AddComponent(Type type, bool withRequired)
        {
            if (typeof(Transform).IsAssignableFrom(type))
            {
                if (type.IsInstanceOfType(Tf)) return Tf;
                Transform n = (Transform)Activator.CreateInstance(type);
                n.Go = this;
                n.CopyFrom(Tf);
                Components[Components.IndexOf(Tf)] = n;
                Tf = n;
                return n;
            }
            if (withRequired)
                foreach (RequireComponent r in type.GetCustomAttributes(typeof(RequireComponent), true))
                    foreach (Type t in r.Types) if (GetComponent(t) == null) AddComponent(t);
            // [DisallowMultipleComponent] is not checked, so a second such component is added;
            // Unity refuses it.
            Component c = (Component)Activator.CreateInstance(type, true);
            c.Go = this;
            Engine.SerializedDefaults(c);
            Components.Add(c);
            Engine.Added(c);
            return c;
        }

        public T GetComponent<T>() { return (T)(object)GetComponent(typeof(T)); }
        public Component GetComponent(Type type) { return Components.FirstOrDefault(c => !c.Destroyed && type.IsInstanceOfType(c)); }
        public bool TryGetComponent<T>(out T component) { component = GetComponent<T>(); return component != null && !(component is Object o && o == null); }
        public T[] GetComponents<T>() { return Components.Where(c => !c.Destroyed).OfType<T>().ToArray(); }
        public T GetComponentInChildren<T>() { return GetComponentInChildren<T>(false); }
        public T GetComponentInChildren<T>(bool includeInactive) { return Tf.ChildComponent<T>(includeInactive); }
        public T[] GetComponentsInChildren<T>() { return Tf.ChildComponents<T>(false); }
        public T[] GetComponentsInChildren<T>(bool includeInactive) { return Tf.ChildComponents<T>(includeInactive); }
        public T GetComponentInParent<T>() { return Tf.ParentComponent<T>(false); }
        public T GetComponentInParent<T>(bool includeInactive) { return Tf.ParentComponent<T>(includeInactive); }
        public T[] GetComponentsInParent<T>() { return Tf.ParentComponents<T>(false); }
        public T[] GetComponentsInParent<T>(bool includeInactive) { return Tf.ParentComponents<T>(includeInactive); }

        public void SendMessage(string methodName) { SendMessage(methodName, null); }
        public void SendMessage(string methodName, object value)
        {
            foreach (Component c in Components.ToArray()) if (c is MonoBehaviour mb) Engine.Call(mb, methodName, value);
        }

        public static GameObject Find(string name)
        {
            // Matches the whole name only; Unity reads a name containing '/' as a path through the
            // hierarchy.
            return Engine.AllObjects().FirstOrDefault(g => g.activeInHierarchy && g.name == name);
        }

        public static GameObject FindWithTag(string tag) { return FindGameObjectWithTag(tag); }
        public static GameObject FindGameObjectWithTag(string tag) { return FindGameObjectsWithTag(tag).FirstOrDefault(); }
        /// <summary>
        /// An undefined tag gives an empty array here; Unity throws a UnityException for it.
        /// </summary>
        public static GameObject[] FindGameObjectsWithTag(string tag) { return Engine.AllObjects().Where(g => g.activeInHierarchy && g.tag == tag).ToArray(); }
    }
}
