// Stand-in for Zenject (outside library): the global context, built once at start from the global
// installers and kept across scene loads; its container is the parent of every scene's container.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Zenject
{
    public class ProjectContext : MonoBehaviour
    {
        private static ProjectContext _instance;

        /// <summary>The global context; an empty one is made if the host has not built one.</summary>
        public static ProjectContext Instance
        {
            get
            {
                if (_instance == null) Create(Array.Empty<Type>());
                return _instance;
            }
        }

        public DiContainer Container { get; private set; }

        /// <summary>
        /// Host hook: builds the global context on a new inactive object kept with DontDestroyOnLoad:
        /// adds the MonoInstaller components, lets build add more (the components that the installers
        /// find FromComponentInHierarchy go under this object or other DontDestroyOnLoad objects), runs
        /// the installers, then the plain installers, injects the object's hierarchy, creates NonLazy
        /// bindings and activates it (so its Awakes run after injection).
        /// </summary>
        public static ProjectContext Create(IEnumerable<Type> monoInstallerTypes,
            IEnumerable<InstallerBase> installers = null, Action<GameObject> build = null)
        {
            if (_instance != null)
            {
                throw new InvalidOperationException("Zenject: the ProjectContext exists already; call ProjectContext.Reset() first");
            }

            var contextObject = new GameObject("ProjectContext");
            contextObject.SetActive(false);
            DontDestroyOnLoad(contextObject);
            _instance = contextObject.AddComponent<ProjectContext>();
            var container = new DiContainer(null, () => contextObject.scene.GetRootGameObjects());
            _instance.Container = container;
            foreach (Type type in monoInstallerTypes) contextObject.AddComponent(type);
            build?.Invoke(contextObject);

            foreach (MonoInstaller installer in contextObject.GetComponents<MonoInstaller>())
            {
                installer.Container = container;
                installer.InstallBindings();
            }

            foreach (InstallerBase installer in installers ?? Array.Empty<InstallerBase>())
            {
                installer.Container = container;
                installer.InstallBindings();
            }

            container.FinishInstalling();
            container.InjectGameObject(contextObject);
            container.ResolveNonLazy();
            contextObject.SetActive(true);
            return _instance;
        }

        /// <summary>Host/test hook: destroys the global context; the next Create or Instance builds a new one.</summary>
        public static void Reset()
        {
            if (_instance != null) DestroyImmediate(_instance.gameObject);
            _instance = null;
        }
    }
}
