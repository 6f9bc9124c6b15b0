/*
 * Binds ISaveService in Zenject, using ConsoleCompatibleSaveService on console platforms and
 * SaveService elsewhere, each as a pre-built non-lazy instance.
 */
using Produktivkeller.SimpleSaveSystem.Core;
using UnityEngine;
using Zenject;

namespace _scripts._save_system
{
    public class ConsoleCompatibleSimpleSaveSystemInstaller : MonoInstaller
    {
        public override void InstallBindings()
        {
            if (Application.isConsolePlatform)
            {
                // Constructing the instance here starts its asynchronous startup load while the
                // bindings are installed.
                Container
                    .Bind<ISaveService>()
                    .To<ConsoleCompatibleSaveService>()
                    .FromInstance(new ConsoleCompatibleSaveService())
                    .NonLazy();
            }
            else
            {
                Container
                    .Bind<ISaveService>()
                    .To<SaveService>()
                    .FromInstance(new SaveService())
                    .NonLazy();
            }
        }
    }
}
