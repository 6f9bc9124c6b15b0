// Stand-in for UnityEngine.MonoBehaviour (engine): scripts; messages are called by Engine, coroutines run in its loop.
using System.Collections;

namespace UnityEngine
{
    public class MonoBehaviour : Behaviour
    {
        internal bool Awoken, EnableCalled, Started, StartQueued, InBatch;

        public bool useGUILayout { get; set; }

        public Coroutine StartCoroutine(IEnumerator routine) { return Engine.StartCoroutine(this, routine); }
        public Coroutine StartCoroutine(string methodName)
        {
            return Engine.StartCoroutine(this, (IEnumerator)Engine.Call(this, methodName, null));
        }
        /// <summary>
        /// Unity's StopCoroutine(string) overload is absent, so a coroutine started by name stops
        /// only through the returned Coroutine or StopAllCoroutines.
        /// </summary>
        public void StopCoroutine(Coroutine routine) { Engine.StopCoroutine(this, routine, null); }
        public void StopCoroutine(IEnumerator routine) { Engine.StopCoroutine(this, null, routine); }
        public void StopAllCoroutines() { Engine.StopCoroutines(this); }

        public void Invoke(string methodName, float time) { InvokeRepeating(methodName, time, -1f); }

        public void InvokeRepeating(string methodName, float time, float repeatRate)
        {
            Coroutine c = StartCoroutine(Engine.Delayed(this, methodName, time, repeatRate));
            if (c != null) c.IsInvoke = true;
        }
        public void CancelInvoke() { Engine.StopCoroutines(this, true); }

        public static void print(object message) { Debug.Log(message); }
    }
}
