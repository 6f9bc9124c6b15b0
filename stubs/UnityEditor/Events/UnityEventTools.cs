// Stand-in for UnityEditor.Events.UnityEventTools (the engine's editor): what the inspector does when a
// method of an object is set as a persistent listener of an event (kept in copies made by Instantiate).
using System;
using UnityEngine.Events;

namespace UnityEditor.Events
{
    public static class UnityEventTools
    {
        public static void AddPersistentListener(UnityEvent unityEvent, UnityAction call)
        {
            if (!(call.Target is UnityEngine.Object target)) throw new ArgumentException("a persistent listener is a method of an engine object");
            unityEvent.m_PersistentCalls.Add(new PersistentCall { target = target, methodName = call.Method.Name });
        }

        /// <summary>A dynamic listener: the method gets the event's argument.</summary>
        public static void AddPersistentListener<T0>(UnityEvent<T0> unityEvent, UnityAction<T0> call)
        {
            if (!(call.Target is UnityEngine.Object target)) throw new ArgumentException("a persistent listener is a method of an engine object");
            unityEvent.m_PersistentCalls.Add(new PersistentCall { target = target, methodName = call.Method.Name, dynamic = true });
        }
    }
}
