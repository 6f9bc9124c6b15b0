/*
 * Binds the BackButton found in the scene hierarchy as one shared instance, so injected fields in
 * this scene can receive it, after logging a debug line.
 */
using System.Reflection;
using _scripts._scene_transitions;
using Produktivkeller.SimpleLogging;
using Zenject;

namespace _scripts._by_scene._save_slot_selection._installer
{
    public class SaveSlotSelectionInstaller : MonoInstaller
    {
        private static readonly ILog Log = LogManager.GetLogger(MethodBase.GetCurrentMethod()?.DeclaringType);
        
        public override void InstallBindings()
        {
            Log.Debug("Installing Bindings ...");
            
            Container.Bind<BackButton>().FromComponentInHierarchy().AsSingle();
        }
    }
}
