// Stand-in for Zenject (outside library): a small working DI container. Bindings are looked up in
// this container, then in its parent (a scene container's parent is the project container).
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine;
using Object = UnityEngine.Object;

namespace Zenject
{
    public class DiContainer
    {
        private static readonly Dictionary<Type, List<KeyValuePair<MemberInfo, bool>>> InjectableMembers =
            new Dictionary<Type, List<KeyValuePair<MemberInfo, bool>>>();

        private readonly Dictionary<Type, Binding> _bindings = new Dictionary<Type, Binding>();
        private readonly List<DeclareSignalBinder> _declaredSignals = new List<DeclareSignalBinder>();
        private readonly Func<IEnumerable<GameObject>> _hierarchyRoots;

        /// <summary>
        /// hierarchyRoots gives the root objects that FromComponentInHierarchy searches (the scene's,
        /// or the project context's object).
        /// </summary>
        internal DiContainer(DiContainer parent, Func<IEnumerable<GameObject>> hierarchyRoots)
        {
            Parent = parent;
            _hierarchyRoots = hierarchyRoots;
        }

        public DiContainer Parent { get; }

        public ConcreteBinder<TContract> Bind<TContract>()
        {
            // A second Bind of one contract in one container throws in this stub, unlike Zenject,
            // which accepts several bindings of a contract (resolvable as a list) and fails only
            // when one of them is resolved singly.
            if (_bindings.ContainsKey(typeof(TContract)))
            {
                throw new InvalidOperationException(
                    $"Zenject: {typeof(TContract).FullName} is already bound in this container");
            }

            var binding = new Binding { Contract = typeof(TContract), Concrete = typeof(TContract) };
            _bindings.Add(typeof(TContract), binding);
            return new ConcreteBinder<TContract>(binding);
        }

        /// <summary>True when this container or one above it binds the type.</summary>
        public bool HasBinding<TContract>()
        {
            return FindBinding(typeof(TContract), out _) != null;
        }

        public TContract Resolve<TContract>()
        {
            return (TContract)Resolve(typeof(TContract), false, null, null);
        }

        public TContract TryResolve<TContract>() where TContract : class
        {
            return (TContract)Resolve(typeof(TContract), true, null, null);
        }

        /// <summary>
        /// The signal is added to the SignalBus that this container sees once installing ends.
        /// </summary>
        public DeclareSignalBinder DeclareSignal<TSignal>()
        {
            var binder = new DeclareSignalBinder(typeof(TSignal));
            _declaredSignals.Add(binder);
            return binder;
        }

        /// <summary>
        /// Fills the [Inject] and [InjectOptional] fields and properties of the object (inherited and
        /// private ones too), then calls its [Inject] methods, base classes first.
        /// </summary>
        public void Inject(object target)
        {
            List<KeyValuePair<MemberInfo, bool>> members = GetInjectableMembers(target.GetType());
            foreach (KeyValuePair<MemberInfo, bool> entry in members)
            {
                switch (entry.Key)
                {
                    case FieldInfo field:
                        // Here and for properties below, an optional member with nothing bound is
                        // set to null (a value-type one to its default), overwriting any value it
                        // held, unlike Zenject, which leaves such a member unchanged.
                        field.SetValue(target, Resolve(field.FieldType, entry.Value, target, field.Name));
                        break;
                    case PropertyInfo property:
                        property.SetValue(target, Resolve(property.PropertyType, entry.Value, target, property.Name));
                        break;
                    case MethodInfo method:
                        object[] arguments = method.GetParameters()
                            .Select(p => ResolveParameter(p, entry.Value, target, method.Name))
                            .ToArray();
                        method.Invoke(target, arguments);
                        break;
                }
            }
        }

        /// <summary>Injects every MonoBehaviour of the object and its children, inactive ones included.</summary>
        public void InjectGameObject(GameObject gameObject)
        {
            foreach (MonoBehaviour behaviour in gameObject.GetComponentsInChildren<MonoBehaviour>(true))
            {
                Inject(behaviour);
            }
        }

        /// <summary>
        /// The engine's Instantiate, then injection of the whole copy. The copy is made inactive so that
        /// its Awake and OnEnable run after injection, as its prefab's active state says.
        /// </summary>
        public GameObject InstantiatePrefab(Object prefab, Transform parent = null)
        {
            GameObject source = prefab as GameObject ?? ((Component)prefab).gameObject;
            bool wasActive = source.activeSelf;
            source.SetActive(false);
            GameObject copy;
            try
            {
                copy = parent == null ? Object.Instantiate(source) : Object.Instantiate(source, parent);
            }
            finally
            {
                source.SetActive(wasActive);
            }

            InjectGameObject(copy);
            copy.SetActive(wasActive);
            return copy;
        }

        public T InstantiatePrefabForComponent<T>(Object prefab, Transform parent = null)
        {
            GameObject copy = InstantiatePrefab(prefab, parent);
            T component = copy.GetComponentInChildren<T>(true);
            if (component == null)
            {
                throw new InvalidOperationException(
                    $"Zenject: the copy of '{copy.name}' has no {typeof(T).FullName} component");
            }

            return component;
        }

        /// <summary>Adds the declared signals to the SignalBus this container sees.</summary>
        internal void FinishInstalling()
        {
            if (_declaredSignals.Count == 0) return;
            var signalBus = (SignalBus)Resolve(typeof(SignalBus), true, null, null);
            if (signalBus == null)
            {
                throw new InvalidOperationException(
                    $"Zenject: {_declaredSignals[0].SignalType.FullName} is declared, but no SignalBus is bound (install SignalBusInstaller)");
            }

            foreach (DeclareSignalBinder declaration in _declaredSignals)
            {
                signalBus.Declare(declaration.SignalType, declaration.IsOptional);
            }

            _declaredSignals.Clear();
        }

        /// <summary>Creates the NonLazy bindings, in the order they were bound.</summary>
        internal void ResolveNonLazy()
        {
            foreach (Binding binding in _bindings.Values.Where(b => b.NonLazy).ToList())
            {
                Produce(binding);
            }
        }

        private DiContainer FindBinding(Type type, out Binding binding)
        {
            for (DiContainer container = this; container != null; container = container.Parent)
            {
                if (container._bindings.TryGetValue(type, out binding)) return container;
            }

            binding = null;
            return null;
        }

        private object Resolve(Type type, bool optional, object target, string member)
        {
            if (type == typeof(DiContainer)) return this;
            DiContainer owner = FindBinding(type, out Binding binding);
            if (owner != null) return owner.Produce(binding);
            if (optional) return null;
            string into = target == null ? "" : $", required by '{member}' of {Describe(target)}";
            throw new InvalidOperationException($"Zenject: nothing is bound to {type.FullName}{into}");
        }

        private object ResolveParameter(ParameterInfo parameter, bool optional, object target, string member)
        {
            object value = Resolve(parameter.ParameterType, optional || parameter.HasDefaultValue, target, member);
            return value == null && parameter.HasDefaultValue ? parameter.DefaultValue : value;
        }

        private object Produce(Binding binding)
        {
            if (binding.HasInstance) return binding.Instance;
            object instance;
            if (binding.Source == BindingSource.ComponentInHierarchy)
            {
                instance = FindInHierarchy(binding);
                Keep(binding, instance);
                return instance;
            }

            // FromNew: the constructor with the most parameters, its arguments resolved; kept before
            // member injection so that two singletons may inject each other.
            ConstructorInfo constructor = binding.Concrete.GetConstructors()
                .OrderByDescending(c => c.GetParameters().Length)
                .FirstOrDefault();
            instance = constructor == null
                ? Activator.CreateInstance(binding.Concrete)
                : constructor.Invoke(constructor.GetParameters()
                    .Select(p => ResolveParameter(p, false, binding.Concrete, binding.Concrete.Name))
                    .ToArray());
            Keep(binding, instance);
            Inject(instance);
            return instance;
        }

        private static void Keep(Binding binding, object instance)
        {
            if (!binding.Single) return;
            binding.Instance = instance;
            binding.HasInstance = true;
        }

        private Component FindInHierarchy(Binding binding)
        {
            foreach (GameObject root in _hierarchyRoots())
            {
                foreach (Component component in root.GetComponentsInChildren<Component>(true))
                {
                    if (binding.Concrete.IsInstanceOfType(component)
                        && (binding.IncludeInactive || IsActive(component.gameObject)))
                    {
                        return component;
                    }
                }
            }

            throw new InvalidOperationException(
                $"Zenject: no {(binding.IncludeInactive ? "" : "active ")}{binding.Concrete.FullName} in the hierarchy (FromComponentInHierarchy of {binding.Contract.FullName})");
        }

        /// <summary>Active in the hierarchy; the project context's own object counts as active while it is being built.</summary>
        private static bool IsActive(GameObject gameObject)
        {
            for (Transform t = gameObject.transform; t != null; t = t.parent)
            {
                if (!t.gameObject.activeSelf && t.GetComponent<ProjectContext>() == null) return false;
            }

            return true;
        }

        private static string Describe(object target)
        {
            if (target is Type type) return $"the constructor of {type.FullName}";
            if (target is Component component) return $"{target.GetType().FullName} on '{component.gameObject.name}'";
            return target.GetType().FullName;
        }

        /// <summary>Injectable members (true = optional): fields and properties first, then methods; base classes first.</summary>
        private static List<KeyValuePair<MemberInfo, bool>> GetInjectableMembers(Type type)
        {
            lock (InjectableMembers)
            {
                if (InjectableMembers.TryGetValue(type, out var cached)) return cached;
                var chain = new List<Type>();
                for (Type t = type; t != null && t != typeof(object); t = t.BaseType) chain.Insert(0, t);
                const BindingFlags flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic
                                           | BindingFlags.DeclaredOnly;
                var members = new List<KeyValuePair<MemberInfo, bool>>();
                foreach (Type t in chain)
                {
                    AddInjectable(members, t.GetFields(flags));
                    AddInjectable(members, t.GetProperties(flags));
                }

                foreach (Type t in chain) AddInjectable(members, t.GetMethods(flags));
                InjectableMembers[type] = members;
                return members;
            }
        }

        private static void AddInjectable(List<KeyValuePair<MemberInfo, bool>> members, IEnumerable<MemberInfo> candidates)
        {
            foreach (MemberInfo member in candidates)
            {
                InjectAttribute inject = member.GetCustomAttribute<InjectAttribute>();
                bool optional = member.IsDefined(typeof(InjectOptionalAttribute), false);
                if (inject == null && !optional) continue;
                members.Add(new KeyValuePair<MemberInfo, bool>(member, optional || inject.Optional));
            }
        }
    }
}
