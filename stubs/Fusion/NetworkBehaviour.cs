// Stand-in for Photon Fusion (outside library): a networked component. There is no weaver: [Networked]
// properties are plain properties, [Networked] collection auto-properties get their storage from here,
// [Rpc] methods run their body when called (InvokeRpc is always true), and after each tick the runner
// calls the [OnChangedRender] method of every property whose value changed since the last tick.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;
using UnityEngine;

namespace Fusion
{
    public abstract class NetworkBehaviour : SimulationBehaviour
    {
        private const BindingFlags Members = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;
        private static readonly Dictionary<Type, (PropertyInfo Property, MethodInfo Method)[]> WatchedByType = new();
        private static readonly Dictionary<Type, (FieldInfo Field, int Capacity)[]> CollectionsByType = new();

        private Dictionary<string, Array> _refs;
        private object[] _lastValues;

        protected NetworkBehaviour()
        {
            CreateCollectionStorage();
        }

        public bool HasStateAuthority => Object != null && Object.HasStateAuthority;
        public bool HasInputAuthority => Object != null && Object.HasInputAuthority;
        public bool IsEditorWritable => Object == null;

        protected bool InvokeRpc
        {
            get => true;
            set { }
        }

        public virtual void Spawned()
        {
        }

        public virtual void Despawned(NetworkRunner runner, bool hasState)
        {
        }

        /// <summary>The input that the InputAuthority's runner set in OnInput this tick.</summary>
        protected bool GetInput<T>(out T input) where T : struct, INetworkInput
        {
            input = default;
            var session = Object != null && Object.IsValid ? Object.Runner.SessionInfo : null;
            if (session == null || !session.Inputs.TryGetValue(Object.InputAuthority, out var value) || !(value is T typed))
                return false;
            input = typed;
            return true;
        }

        /// <summary>Lasting storage for a `ref T X => ref MakeRef&lt;T&gt;()` property (one per property).</summary>
        protected ref T MakeRef<T>([CallerMemberName] string key = "")
        {
            _refs ??= new Dictionary<string, Array>();
            if (!_refs.TryGetValue(key, out var slot))
            {
                object value = default(T);
                if (value != null) CreateCollectionStorage(value, false);
                _refs[key] = slot = new[] { (T)value };
            }
            return ref ((T[])slot)[0];
        }

        /// <summary>Gives the [Networked] collection auto-properties new empty storage (or only those without).</summary>
        internal void CreateCollectionStorage(bool onlyMissing = false)
        {
            if (!onlyMissing) _refs = null;
            CreateCollectionStorage(this, onlyMissing);
        }

        /// <summary>The same for a behaviour or a boxed struct (whose [Networked] collections need storage too).</summary>
        private static void CreateCollectionStorage(object target, bool onlyMissing)
        {
            foreach (var (field, capacity) in Collections(target.GetType()))
            {
                if (onlyMissing && ((INetworkCollection)field.GetValue(target)).HasStorage) continue;
                field.SetValue(target, Activator.CreateInstance(field.FieldType, capacity));
            }
        }

        private static (FieldInfo Field, int Capacity)[] Collections(Type type)
        {
            if (CollectionsByType.TryGetValue(type, out var collections)) return collections;
            var list = new List<(FieldInfo, int)>();
            for (var t = type; t != null && t != typeof(NetworkBehaviour); t = t.BaseType)
            {
                foreach (var property in t.GetProperties(Members | BindingFlags.DeclaredOnly))
                {
                    var field = t.GetField($"<{property.Name}>k__BackingField", Members | BindingFlags.DeclaredOnly);
                    if (field == null || !typeof(INetworkCollection).IsAssignableFrom(field.FieldType) ||
                        property.GetCustomAttribute<NetworkedAttribute>() == null) continue;
                    list.Add((field, property.GetCustomAttribute<CapacityAttribute>()?.Length ?? 1));
                }
            }
            return CollectionsByType[type] = list.ToArray();
        }

        internal void TakeSnapshot() => _lastValues = ReadWatched();

        /// <summary>Calls the [OnChangedRender] method of each property that changed since the last call.</summary>
        internal void DetectChanges()
        {
            var current = ReadWatched();
            var last = _lastValues;
            _lastValues = current;
            if (last == null) return;
            var watched = Watched(GetType());
            for (var i = 0; i < watched.Length; i++)
            {
                if (Equals(last[i], current[i])) continue;
                var method = watched[i].Method;
                try
                {
                    method.Invoke(this, method.GetParameters().Length == 0 ? null : new object[method.GetParameters().Length]);
                }
                catch (TargetInvocationException e)
                {
                    Debug.LogException(e.InnerException);
                }
            }
        }

        private object[] ReadWatched() =>
            Watched(GetType()).Select(w => w.Property.GetValue(this)).Select(Watchable).ToArray();

        /// <summary>A collection changes with its version; a struct with collections, with theirs too.</summary>
        private static object Watchable(object value) =>
            value is INetworkCollection c ? c.Version
            : value is ValueType && Collections(value.GetType()).Length > 0
                ? (value, string.Join(",", Collections(value.GetType()).Select(f => ((INetworkCollection)f.Field.GetValue(value)).Version)))
                : value;

        private static (PropertyInfo Property, MethodInfo Method)[] Watched(Type type)
        {
            if (WatchedByType.TryGetValue(type, out var watched)) return watched;
            var list = new List<(PropertyInfo, MethodInfo)>();
            for (var t = type; t != typeof(NetworkBehaviour); t = t.BaseType)
            {
                foreach (var property in t.GetProperties(Members | BindingFlags.DeclaredOnly))
                {
                    var attribute = property.GetCustomAttribute<OnChangedRenderAttribute>();
                    if (attribute == null) continue;
                    list.Add((property, type.GetMethod(attribute.MethodName, Members | BindingFlags.FlattenHierarchy)
                                        ?? t.GetMethod(attribute.MethodName, Members)));
                }
            }
            return WatchedByType[type] = list.ToArray();
        }
    }
}
