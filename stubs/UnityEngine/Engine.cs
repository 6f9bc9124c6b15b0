// Stand-in for the engine's core (Unity player loop): object registry, lifecycle messages by reflection,
// coroutines, Destroy, Instantiate (deep copy with references remapped), scenes. Host hooks: EngineHost.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    internal static class Engine
    {
        private const BindingFlags All = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
        private static readonly List<GameObject> Objects = new List<GameObject>();
        private static readonly List<MonoBehaviour> Behaviours = new List<MonoBehaviour>();
        private static readonly List<MonoBehaviour> PendingStart = new List<MonoBehaviour>();
        private static readonly List<Coroutine> Coroutines = new List<Coroutine>();
        private static readonly List<Object> ToDestroy = new List<Object>();
        private static readonly List<Action> EndOfFrameActions = new List<Action>();
        private static readonly Dictionary<(Type, string), MethodInfo> Methods = new Dictionary<(Type, string), MethodInfo>();
        private static readonly Dictionary<MethodInfo, bool> TakesArgument = new Dictionary<MethodInfo, bool>();
        private static readonly Dictionary<Type, int> Orders = new Dictionary<Type, int>();
        private static List<MonoBehaviour> _batch = new List<MonoBehaviour>();
        private static int _batchDepth, _phase;
        private static bool _sorted, _inFrame;
        internal static readonly Dictionary<string, Action> Builders = new Dictionary<string, Action>();
        internal static readonly List<SceneData> Scenes = new List<SceneData>();
        internal static SceneData Active, Building, DontDestroy;
        internal static bool FillMissingReferences;
        internal static readonly HashSet<(Component, string)> LeftEmpty = new HashSet<(Component, string)>();

        internal static IEnumerable<GameObject> AllObjects() { return Objects.ToArray(); }

        // ---------- registration and lifecycle ----------

        internal static void Register(GameObject go)
        {
            Objects.Add(go);
            go.SceneOf = Building ?? ActiveScene();
        }

        internal static SceneData ActiveScene()
        {
            if (Active == null) { Active = new SceneData("Untitled") { IsLoaded = true }; Scenes.Add(Active); }
            return Active;
        }

        internal static void Added(Component c)
        {
            if (c is Collider col) Physics.Colliders.Add(col);
            if (c is AI.NavMeshAgent agent) AI.NavMeshAgent.All.Add(agent);
            MonoBehaviour mb = c as MonoBehaviour;
            if (mb == null) return;
            Behaviours.Add(mb);
            _sorted = false;
            if (_batchDepth > 0) { mb.InBatch = true; _batch.Add(mb); }
            else RefreshComponent(mb);
        }

        internal static int Order(Type t)
        {
            int o;
            if (!Orders.TryGetValue(t, out o))
            {
                DefaultExecutionOrder a = t.GetCustomAttribute<DefaultExecutionOrder>(true);
                Orders[t] = o = a == null ? 0 : a.order;
            }
            return o;
        }

        internal static void Refresh(GameObject go)
        {
            foreach (Transform t in go.Tf.Walk(true).ToArray())
                foreach (Component c in t.Go.Components.ToArray()) RefreshComponent(c);
        }

        internal static void Reparented(GameObject go) { if (go.activeSelf) Refresh(go); }

        internal static void RefreshComponent(Component c)
        {
            MonoBehaviour mb = c as MonoBehaviour;
            if (mb == null || mb.InBatch || mb.Destroyed) return;
            if (!mb.Go.activeInHierarchy) StopCoroutines(mb);
            if (!mb.Awoken && mb.Go.activeInHierarchy) { mb.Awoken = true; Call(mb, "Awake", null); }
            bool live = !mb.Destroyed && mb.isActiveAndEnabled;
            if (live && !mb.EnableCalled)
            {
                mb.EnableCalled = true;
                if (!mb.Started && !mb.StartQueued) { mb.StartQueued = true; PendingStart.Add(mb); }
                Call(mb, "OnEnable", null);
            }
            else if (!live && mb.EnableCalled && !mb.Destroyed)
            {
                mb.EnableCalled = false;
                Call(mb, "OnDisable", null);
            }
        }

        internal static void BeginBatch() { _batchDepth++; }

        internal static void EndBatch()
        {
            if (--_batchDepth > 0) return;
            List<MonoBehaviour> batch = _batch;
            _batch = new List<MonoBehaviour>();
            foreach (MonoBehaviour mb in batch) mb.InBatch = false;
            foreach (MonoBehaviour mb in batch.OrderBy(b => Order(b.GetType()))) RefreshComponent(mb);
        }

        internal static object Call(MonoBehaviour mb, string name, object arg)
        {
            MethodInfo m = Find(mb.GetType(), name);
            if (m == null) return null;
            try
            {
                bool takes;
                if (!TakesArgument.TryGetValue(m, out takes)) TakesArgument[m] = takes = m.GetParameters().Length == 1;
                object r = m.Invoke(mb, takes ? new[] { arg } : null);
                if (r is IEnumerator e && name == "Start") StartCoroutine(mb, e);
                return r;
            }
            catch (Exception e)
            {
                Debug.LogException(e is TargetInvocationException && e.InnerException != null ? e.InnerException : e);
                return null;
            }
        }

        private static MethodInfo Find(Type type, string name)
        {
            (Type, string) key = (type, name);
            MethodInfo m;
            if (Methods.TryGetValue(key, out m)) return m;
            for (Type t = type; m == null && t != null && t != typeof(MonoBehaviour); t = t.BaseType)
                m = t.GetMethods(All).FirstOrDefault(x => x.Name == name && x.GetParameters().Length <= 1 && !x.IsGenericMethodDefinition);
            return Methods[key] = m;
        }

        // ---------- the frame ----------

        internal static void RunFrame()
        {
            // What a command destroyed between frames goes at the end of the frame its input came in.
            foreach (Object o in ToDestroy.ToArray()) { ToDestroy.Remove(o); DestroyNow(o); }
            _inFrame = true;
            UnitySynchronizationContext.Install();
            Time.Advance();
            Input.NextFrame();
            // Start runs before the frame's physics step only: a component made later in the frame starts in the
            // next one, so one destroyed in the frame it was made gets no Start or Update.
            _phase = 1; RunStarts();
            _phase = 2;
            // FixedUpdate and its coroutines run exactly once per frame here; Unity runs them zero
            // or more times, one per fixed step of Time.fixedDeltaTime that the elapsed time
            // holds.
            if (Time.timeScale > 0f) { Each("FixedUpdate"); Physics.StepTriggers(); StepCoroutines(2); }
            _phase = 3; Each("Update"); StepCoroutines(3); UnitySynchronizationContext.Instance.RunPosted(); AI.NavMeshAgent.StepAll();
            _phase = 4; Each("LateUpdate");
            _phase = 5; StepCoroutines(5);
            foreach (Action a in EndOfFrameActions.ToArray()) { EndOfFrameActions.Remove(a); a(); }
            foreach (Object o in ToDestroy.ToArray()) { ToDestroy.Remove(o); DestroyNow(o); }
            _phase = 9; _inFrame = false;
            UnitySynchronizationContext.Instance.Pace();
        }

        // Runs an action now outside a frame, or at the end of the current frame.
        internal static void AtEndOfFrame(Action a) { if (_inFrame) EndOfFrameActions.Add(a); else a(); }
        internal static void AtNextFrameEnd(Action a) { EndOfFrameActions.Add(a); }

        private static void RunStarts()
        {
            foreach (MonoBehaviour mb in PendingStart.OrderBy(b => Order(b.GetType())).ToArray())
            {
                if (mb.Destroyed || !mb.isActiveAndEnabled) continue;
                PendingStart.Remove(mb);
                mb.StartQueued = false;
                if (mb.Started) continue;
                mb.Started = true;
                Call(mb, "Start", null);
            }
        }

        private static void Each(string message)
        {
            if (!_sorted)
            {
                Behaviours.RemoveAll(b => b.Destroyed);
                List<MonoBehaviour> s = Behaviours.OrderBy(b => Order(b.GetType())).ToList();
                Behaviours.Clear(); Behaviours.AddRange(s); _sorted = true;
            }
            foreach (MonoBehaviour mb in Behaviours.ToArray())
                if (mb.Started && !mb.Destroyed && mb.isActiveAndEnabled && Find(mb.GetType(), message) != null) Call(mb, message, null);
        }

        // ---------- coroutines ----------

        internal static Coroutine StartCoroutine(MonoBehaviour mb, IEnumerator routine)
        {
            if (routine == null) return null;
            if (mb.Destroyed || !mb.Go.activeInHierarchy)
            {
                Debug.LogWarning("Coroutine couldn't be started because the game object '" + mb.name + "' is inactive!");
                return null;
            }
            Coroutine co = new Coroutine { Owner = mb, Root = routine };
            co.Stack.Push(routine);
            Coroutines.Add(co);
            Step(co);
            return co;
        }

        private static void Step(Coroutine co)
        {
            co.Waiting = null;
            co.LastFrame = Time.frameCount;
            co.LastPhase = _phase;
            while (co.Stack.Count > 0 && !co.Done)
            {
                IEnumerator top = co.Stack.Peek();
                bool more;
                try { more = top.MoveNext(); }
                catch (Exception e) { Debug.LogException(e); co.Done = true; break; }
                if (co.Done) break;
                if (!more) { co.Stack.Pop(); continue; }
                object y = top.Current;
                if (y is IEnumerator nested) { co.Stack.Push(nested); continue; }
                if (y is WaitForSeconds w) co.WaitUntilTime = Time.Now + w.Seconds - 1e-6;
                co.Waiting = y;
                return;
            }
            co.Done = true;
        }

        private static bool Ready(Coroutine co, int phase)
        {
            object w = co.Waiting;
            if (w is WaitForFixedUpdate) return phase == 2 && (co.LastFrame < Time.frameCount || co.LastPhase < 2);
            if (w is WaitForEndOfFrame) return phase == 5 && (co.LastFrame < Time.frameCount || co.LastPhase < 5);
            if (phase != 3 || co.LastFrame >= Time.frameCount) return false;
            if (w is WaitForSeconds) return Time.Now >= co.WaitUntilTime;
            if (w is Coroutine c) return c.Done;
            if (w is AsyncOperation op) return op.isDone;
            return true;
        }

        private static void StepCoroutines(int phase)
        {
            foreach (Coroutine co in Coroutines.ToArray())
            {
                if (co.Owner.Destroyed) co.Done = true;
                if (!co.Done && Ready(co, phase)) Step(co);
            }
            Coroutines.RemoveAll(c => c.Done);
        }

        internal static void StopCoroutine(MonoBehaviour mb, Coroutine c, IEnumerator e)
        {
            foreach (Coroutine co in Coroutines)
                if (co.Owner == mb && ((c != null && co == c) || (e != null && co.Root == e))) co.Done = true;
        }

        internal static void StopCoroutines(MonoBehaviour mb, bool invokesOnly = false)
        {
            foreach (Coroutine co in Coroutines)
                if (ReferenceEquals(co.Owner, mb) && (!invokesOnly || co.IsInvoke)) co.Done = true;
        }

        internal static IEnumerator Delayed(MonoBehaviour mb, string method, float time, float repeat)
        {
            yield return new WaitForSeconds(time);
            while (true)
            {
                Call(mb, method, null);
                if (repeat < 0f) yield break;
                yield return new WaitForSeconds(repeat);
            }
        }

        // ---------- destroy ----------

        internal static void Destroy(Object obj, float delay)
        {
            if (ReferenceEquals(obj, null)) return;
            if (delay > 0f) { Runner().StartCoroutine(DestroyLater(obj, delay)); return; }
            if (!ToDestroy.Contains(obj)) ToDestroy.Add(obj);
        }

        private static IEnumerator DestroyLater(Object obj, float delay)
        {
            yield return new WaitForSeconds(delay);
            Destroy(obj, 0f);
        }

        private static MonoBehaviour _runner;

        private static MonoBehaviour Runner()
        {
            if (_runner == null)
            {
                // This helper is a real GameObject, so FindObjectsOfType and similar searches
                // return it and its MonoBehaviour, which Unity's delayed Destroy never adds.
                GameObject go = new GameObject("[Engine]");
                DontDestroyOnLoad(go);
                _runner = go.AddComponent<MonoBehaviour>();
            }
            return _runner;
        }

        internal static void DestroyNow(Object obj)
        {
            if (ReferenceEquals(obj, null) || obj.Destroyed) return;
            GameObject go = obj as GameObject;
            // A Transform passed here destroys its whole GameObject; Unity refuses to destroy a
            // Transform and logs an error instead.
            if (go == null && obj is Transform tf) go = tf.gameObject;
            if (go != null)
            {
                List<Transform> tree = go.Tf.Walk(true).ToList();
                List<MonoBehaviour> mbs = tree.SelectMany(t => t.Go.Components.OfType<MonoBehaviour>()).ToList();
                foreach (MonoBehaviour mb in mbs) if (mb.EnableCalled) { mb.EnableCalled = false; Call(mb, "OnDisable", null); }
                foreach (MonoBehaviour mb in mbs) if (mb.Awoken) Call(mb, "OnDestroy", null);
                if (go.Tf.parent != null) go.Tf.parent.Children.Remove(go.Tf);
                foreach (Transform t in tree)
                {
                    t.Go.Destroyed = true;
                    foreach (Component c in t.Go.Components) c.Destroyed = true;
                    Objects.Remove(t.Go);
                }
                foreach (MonoBehaviour mb in mbs) StopCoroutines(mb);
                _sorted = false;
                return;
            }
            if (obj is MonoBehaviour b)
            {
                if (b.EnableCalled) { b.EnableCalled = false; Call(b, "OnDisable", null); }
                if (b.Awoken) Call(b, "OnDestroy", null);
                StopCoroutines(b);
                _sorted = false;
            }
            if (obj is Component comp && comp.Go != null) comp.Go.Components.Remove(comp);
            obj.Destroyed = true;
        }

        internal static void DontDestroyOnLoad(Object target)
        {
            GameObject go = target as GameObject ?? (target as Component)?.gameObject;
            if (go == null) return;
            if (DontDestroy == null) DontDestroy = new SceneData("DontDestroyOnLoad") { IsLoaded = true };
            // A child object moves its whole root here; Unity applies DontDestroyOnLoad only to
            // root objects and warns about any other.
            go.Tf.root.gameObject.SceneOf = DontDestroy;
        }

        internal static IEnumerable<Object> FindAll(Type type, bool includeInactive)
        {
            foreach (GameObject go in Objects.ToArray())
            {
                if (go.Destroyed || (!includeInactive && !go.activeInHierarchy)) continue;
                if (type.IsInstanceOfType(go)) yield return go;
                foreach (Component c in go.Components.ToArray())
                    if (!c.Destroyed && type.IsInstanceOfType(c)) yield return c;
            }
        }

        // ---------- instantiate ----------

        internal static Object Instantiate(Object original, Transform parent, bool worldStays, Vector3? pos, Quaternion? rot)
        {
            if (ReferenceEquals(original, null) || original.Destroyed) throw new ArgumentException("The Object you want to instantiate is null.");
            GameObject srcGo = original as GameObject ?? (original as Component)?.gameObject;
            if (srcGo == null)
            {
                Object copy = original.ShallowCopy();
                CopyFields(original, copy, new Dictionary<object, object>(ReferenceEqualityComparer.Instance), 0);
                copy.name = original.name + "(Clone)";
                return copy;
            }
            Dictionary<object, object> map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
            BeginBatch();
            try
            {
                GameObject root = CloneGo(srcGo, map);
                root.name = srcGo.name + "(Clone)";
                root.Tf.SetParent(parent, false);
                if (pos.HasValue) { root.Tf.position = pos.Value; root.Tf.rotation = rot.Value; }
                else if (worldStays || parent == null) { root.Tf.position = srcGo.Tf.position; root.Tf.rotation = srcGo.Tf.rotation; }
                foreach (KeyValuePair<object, object> p in map.ToArray())
                    if (p.Key is Component c && !(c is Transform)) CopyFields(c, p.Value, map, 0);
                return (Object)map[original];
            }
            finally { EndBatch(); }
        }

        private static GameObject CloneGo(GameObject src, Dictionary<object, object> map)
        {
            GameObject go = new GameObject(src.name, src.Tf.GetType());
            go.SetActive(src.activeSelf);
            go.tag = src.tag; go.layer = src.layer;
            go.Tf.CopyValues(src.Tf);
            map[src] = go; map[src.Tf] = go.Tf;
            foreach (Component c in src.Components)
                if (!(c is Transform) && !c.Destroyed)
                {
                    Component n = go.AddComponent(c.GetType(), false);
                    if (c is Behaviour b) ((Behaviour)n).enabled = b.enabled;
                    map[c] = n;
                }
            foreach (Transform child in src.Tf.Children.ToArray())
                CloneGo(child.Go, map).Tf.SetParent(go.Tf, false);
            return go;
        }

        private static bool Serialized(FieldInfo f)
        {
            if (f.IsStatic || f.IsInitOnly || f.IsDefined(typeof(NonSerializedAttribute), false) || typeof(Delegate).IsAssignableFrom(f.FieldType)) return false;
            // The engine stand-ins keep their inspector values in auto-properties: those are copied too.
            bool standIn = f.Name.EndsWith("k__BackingField") && (f.DeclaringType.Namespace ?? "").StartsWith("UnityEngine");
            return f.IsPublic || standIn || f.IsDefined(typeof(SerializeField), true);
        }

        // As the engine's serializer does for a new component: serialized fields that hold nothing get an empty
        // list, array or string, or a new instance of their serializable class (such as a UnityEvent).
        internal static void SerializedDefaults(Component c)
        {
            foreach (FieldInfo f in Fields(c.GetType()))
            {
                if (f.GetValue(c) != null) continue;
                Type t = f.FieldType;
                if (t == typeof(string)) f.SetValue(c, "");
                else if (t.IsArray) f.SetValue(c, Array.CreateInstance(t.GetElementType(), 0));
                else if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>)) f.SetValue(c, Activator.CreateInstance(t));
                else if (t.IsClass && !t.IsAbstract && !typeof(Object).IsAssignableFrom(t) && t.IsDefined(typeof(SerializableAttribute), false)
                         && !(t.Namespace ?? "").StartsWith("System") && t.GetConstructor(Type.EmptyTypes) != null)
                    f.SetValue(c, Activator.CreateInstance(t));
            }
        }

        private static IEnumerable<FieldInfo> Fields(Type type)
        {
            for (Type t = type; t != null && t != typeof(object) && t != typeof(MonoBehaviour) && t != typeof(Behaviour)
                 && t != typeof(Component) && t != typeof(Object) && t != typeof(ScriptableObject) && !t.IsPrimitive; t = t.BaseType)
                foreach (FieldInfo f in t.GetFields(All)) if (Serialized(f)) yield return f;
        }

        private static void CopyFields(object src, object dst, Dictionary<object, object> map, int depth)
        {
            foreach (FieldInfo f in Fields(src.GetType()))
            {
                object v;
                if (CopyValue(f.GetValue(src), map, depth, out v)) f.SetValue(dst, v);
            }
        }

        private static bool CopyValue(object v, Dictionary<object, object> map, int depth, out object result)
        {
            result = v;
            if (v == null || v is string || v.GetType().IsPrimitive || v.GetType().IsEnum || v is decimal) return true;
            if (v is Object o) { object m; if (map.TryGetValue(o, out m)) result = m; return true; }
            if (depth > 8) return false;
            Type type = v.GetType();
            if (type.IsValueType) { CopyFields(v, v, map, depth + 1); return true; }
            if (v is Array a)
            {
                Array n = Array.CreateInstance(type.GetElementType(), a.Length);
                for (int i = 0; i < a.Length; i++) { object e; if (CopyValue(a.GetValue(i), map, depth + 1, out e)) n.SetValue(e, i); }
                result = n;
                return true;
            }
            if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>))
            {
                IList n = (IList)Activator.CreateInstance(type);
                foreach (object x in (IList)v) { object e; CopyValue(x, map, depth + 1, out e); n.Add(e); }
                result = n;
                return true;
            }
            if (!type.IsDefined(typeof(SerializableAttribute), false) || (type.Namespace ?? "").StartsWith("System") || type.IsArray) return false;
            if (v is IDictionary dictionary)
            {
                // A serializable dictionary (an asset type of its own, not the System one): its entries are copied.
                IDictionary n = (IDictionary)Activator.CreateInstance(type);
                foreach (DictionaryEntry e in dictionary) { object k, x; CopyValue(e.Key, map, depth + 1, out k); CopyValue(e.Value, map, depth + 1, out x); n[k] = x; }
                result = n;
                return true;
            }
            // The copy takes the value's runtime type here; without SerializeReference, Unity
            // serializes a field by its declared type, so a derived instance comes back as the
            // base type and interface or abstract-typed fields are left out.
            object copy = type.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null) != null
                ? Activator.CreateInstance(type, true) : RuntimeHelpers.GetUninitializedObject(type);
            CopyFields(v, copy, map, depth + 1);
            result = copy;
            return true;
        }

        // ---------- scenes ----------

        internal static void LoadNow(string name, LoadSceneMode mode, AsyncOperation op)
        {
            if (mode == LoadSceneMode.Single) foreach (SceneData s in Scenes.ToArray()) UnloadNow(s);
            SceneData sd = new SceneData(name) { IsLoaded = true };
            Scenes.Add(sd);
            if (mode == LoadSceneMode.Single || Active == null) SetActive(sd);
            SceneData previous = Building;
            Building = sd;
            BeginBatch();
            try
            {
                // A name with no builder throws KeyNotFoundException here; Unity logs an error
                // that the scene is not in the build settings and loads nothing.
                Builders[name]();
                // Unity has no counterpart to this: it leaves empty component references null,
                // while this fill gives each one a new child object holding a component of the
                // field's type, or one of that type already found there or above.
                if (FillMissingReferences)
                    foreach (MonoBehaviour mb in _batch.ToArray()) Fill(mb, 0);
            }
            finally { Building = previous; EndBatch(); }
            SceneManager.RaiseLoaded(new Scene(sd), mode);
            if (op != null) op.Complete();
        }

        private static void Fill(Component c, int depth)
        {
            if (depth > 4) return;
            foreach (FieldInfo f in Fields(c.GetType()))
            {
                Type t = f.FieldType;
                if (!f.IsDefined(typeof(SerializeField), true) || !typeof(Component).IsAssignableFrom(t) || t.IsAbstract || t.ContainsGenericParameters) continue;
                // Auto-properties (the networked state of Fusion objects) are state, not inspector references.
                if (f.Name.EndsWith("k__BackingField")) continue;
                if (f.GetValue(c) as Object != null || LeftEmpty.Contains((c, f.Name))) continue;
                // A type already on this object or above it is used as it is (so fills don't recurse forever).
                Component existing = t == typeof(Transform) ? null : c.transform.ParentComponent<Component>(true, t);
                if (existing != null) { f.SetValue(c, existing); continue; }
                GameObject child = new GameObject(f.Name);
                child.Tf.SetParent(c.transform, false);
                Component n = child.AddComponent(t);
                f.SetValue(c, n);
                if (!(n is Transform)) Fill(n, depth + 1);
            }
        }

        internal static void SetActive(SceneData sd)
        {
            Scene old = new Scene(Active);
            Active = sd;
            SceneManager.RaiseActiveChanged(old, new Scene(sd));
        }

        internal static void UnloadNow(SceneData s)
        {
            foreach (GameObject go in Objects.ToArray())
                if (go.Tf.parent == null && go.SceneOf == s) DestroyNow(go);
            s.IsLoaded = false;
            Scenes.Remove(s);
            if (Active == s) Active = Scenes.FirstOrDefault();
            SceneManager.RaiseUnloaded(new Scene(s));
        }

        internal static void Reset()
        {
            foreach (GameObject go in Objects.ToArray()) if (go.Tf.parent == null) DestroyNow(go);
            Objects.Clear(); Behaviours.Clear(); PendingStart.Clear(); Coroutines.Clear(); ToDestroy.Clear();
            EndOfFrameActions.Clear(); _batch.Clear(); _batchDepth = 0; LeftEmpty.Clear();
            UnitySynchronizationContext.Renew();
            Scenes.Clear(); Active = null; Building = null; DontDestroy = null; _runner = null;
            Time.ResetClock();
            Input.Clear();
            Physics.ClearTriggers();
            Physics.Colliders.Clear();
            AI.NavMeshAgent.All.Clear();
            PlayerPrefs.Reload();
        }
    }
}
