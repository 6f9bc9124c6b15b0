// Stand-in for UnityEngine.Component (engine): a part of a GameObject.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Component : Object
    {
        internal GameObject Go;

        public GameObject gameObject { get { return Go; } }
        public Transform transform { get { return Go == null ? null : Go.Tf; } }
        public override string name { get { return Go == null ? base.name : Go.name; } set { if (Go != null) Go.name = value; } }
        public string tag { get { return Go.tag; } set { Go.tag = value; } }

        /// <summary>
        /// An undefined tag simply compares false here; Unity also logs an error that the tag is
        /// not defined.
        /// </summary>
        public bool CompareTag(string t) { return Go.tag == t; }
        public T GetComponent<T>() { return Go.GetComponent<T>(); }
        public Component GetComponent(Type type) { return Go.GetComponent(type); }
        public bool TryGetComponent<T>(out T component) { return Go.TryGetComponent(out component); }
        public T[] GetComponents<T>() { return Go.GetComponents<T>(); }
        public void GetComponents<T>(List<T> results) { results.Clear(); results.AddRange(Go.GetComponents<T>()); }
        public T GetComponentInChildren<T>() { return Go.GetComponentInChildren<T>(false); }
        public T GetComponentInChildren<T>(bool includeInactive) { return Go.GetComponentInChildren<T>(includeInactive); }
        public T[] GetComponentsInChildren<T>() { return Go.GetComponentsInChildren<T>(false); }
        public T[] GetComponentsInChildren<T>(bool includeInactive) { return Go.GetComponentsInChildren<T>(includeInactive); }
        public void GetComponentsInChildren<T>(List<T> results) { results.Clear(); results.AddRange(Go.GetComponentsInChildren<T>(false)); }
        public void GetComponentsInChildren<T>(bool includeInactive, List<T> results) { results.Clear(); results.AddRange(Go.GetComponentsInChildren<T>(includeInactive)); }
        public T GetComponentInParent<T>() { return Go.GetComponentInParent<T>(); }
        public T GetComponentInParent<T>(bool includeInactive) { return Go.GetComponentInParent<T>(includeInactive); }
        public T[] GetComponentsInParent<T>() { return Go.GetComponentsInParent<T>(); }
        public T[] GetComponentsInParent<T>(bool includeInactive) { return Go.GetComponentsInParent<T>(includeInactive); }
        public void SendMessage(string methodName) { Go.SendMessage(methodName); }
        public void SendMessage(string methodName, object value) { Go.SendMessage(methodName, value); }
    }
}
