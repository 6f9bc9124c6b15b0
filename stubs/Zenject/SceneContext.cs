// Stand-in for Zenject (outside library): the context of one scene. It runs first in its scene
// (execution order -9999): installs the scene's bindings, injects the scene, creates NonLazy ones.
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;

namespace Zenject
{
    [DefaultExecutionOrder(-9999)]
    public class SceneContext : MonoBehaviour
    {
        /// <summary>Installers on other objects, run after the ones on this object.</summary>
        public List<MonoInstaller> Installers { get; } = new List<MonoInstaller>();

        /// <summary>Names other scenes' contexts find this one by, as their parent.</summary>
        public List<string> ContractNames { get; } = new List<string>();

        /// <summary>Where set, the parent is the loaded scene context with one of these contract names.</summary>
        public List<string> ParentContractNames { get; } = new List<string>();

        /// <summary>The scene's container; its parent is the project container, or the context of a parent contract.</summary>
        public DiContainer Container { get; private set; }

        private void Awake()
        {
            Scene scene = gameObject.scene;
            SceneContext parent = FindObjectsOfType<SceneContext>(true).FirstOrDefault(c => c != this && c.Container != null
                && c.ContractNames.Intersect(ParentContractNames).Any());
            if (ParentContractNames.Count > 0 && parent == null)
            {
                throw new System.InvalidOperationException($"Zenject: no loaded scene context has one of the parent contract names {string.Join(", ", ParentContractNames)} that '{scene.name}' asks for");
            }

            Container = new DiContainer(parent != null ? parent.Container : ProjectContext.Instance.Container, () => scene.GetRootGameObjects());
            foreach (MonoInstaller installer in GetComponents<MonoInstaller>().Concat(Installers).Distinct())
            {
                installer.Container = Container;
                installer.InstallBindings();
            }

            Container.FinishInstalling();
            foreach (GameObject root in scene.GetRootGameObjects())
            {
                Container.InjectGameObject(root);
            }

            Container.ResolveNonLazy();
        }
    }
}
