// Stand-in for Zenject (outside library): an installer component; its context runs InstallBindings.
using UnityEngine;

namespace Zenject
{
    public abstract class MonoInstaller : MonoBehaviour
    {
        public DiContainer Container { get; internal set; }

        public abstract void InstallBindings();
    }
}
