using System;
using System.Linq;
using UnityEngine;
using Zenject;

namespace Host
{
    /// <summary>
    /// The scenes of the build, one builder a scene name, each a short list in code of what the scene
    /// holds: its context and installers, the objects that its installers bind or that the code looks
    /// for, and the inspector values that its jobs need.
    /// </summary>
    internal static partial class Scenes
    {
        public static void Register()
        {
            EngineHost.FillMissingReferences = true;
            RegisterMenus();
            RegisterMultiplayerMenus();
            RegisterPhotonFusion();
            RegisterStore();
        }

        static partial void RegisterMenus();

        static partial void RegisterMultiplayerMenus();

        static partial void RegisterPhotonFusion();

        static partial void RegisterStore();

        /// <summary>The scene's context with its installers; a parent contract names the scene whose context is its parent.</summary>
        private static SceneContext Context(string parentContract, params Type[] installers)
        {
            var context = Build.Object("SceneContext", null, new[] { typeof(SceneContext) }.Concat(installers).ToArray())
                .GetComponent<SceneContext>();
            if (parentContract != null) context.ParentContractNames.Add(parentContract);
            return context;
        }
    }
}
