/*
 * Keeps a GameObject only on the platforms listed in the inspector, and otherwise deactivates or
 * destroys it when play starts. The same component also runs in edit mode, where two checkboxes
 * act as buttons that fill or clear the platform list. When the platform matches, the component
 * removes itself so it does no further work at runtime.
 */
using System;
using System.Linq;
using UnityEngine;

namespace _porting._scripts._active_on_platform
{
    [ExecuteInEditMode]
    public class OnlyActiveForPlatform : MonoBehaviour
    {
        [SerializeField] private bool onlyDeactivateGameObject;

        /// <summary>
        /// selectAll and deselectAll are one-shot toggles. Update resets each one to false as soon
        /// as it acts, so ticking a box in the inspector behaves like pressing a button.
        /// </summary>
        [Space]
        [SerializeField] private bool selectAll;
        [SerializeField] private bool deselectAll;
        
        [SerializeField] private RuntimePlatform[] runtimePlatforms;

        private void Awake()
        {
            // In edit mode Awake stops here, so objects in an open scene are never deactivated or
            // destroyed while the scene is being edited.
            if (!Application.isPlaying)
            {
                return;
            }
            
            var runtimePlatform = GetRuntimePlatform();
            if (!runtimePlatforms.Contains(runtimePlatform))
            {
                // Deactivating keeps the object in the scene, where other code could still
                // reactivate it. Destroy removes it outright.
                if (onlyDeactivateGameObject)
                {
                    gameObject.SetActive(false);
                    
                    return;
                }
                
                Destroy(gameObject);
                
                return;
            }
            
            // Delete that script. We don't need it anymore.
            Destroy(GetComponent<OnlyActiveForPlatform>());
        }

        private static RuntimePlatform GetRuntimePlatform()
        {
            return Application.platform;
        }

        private static RuntimePlatform GetBuildTargetAsRuntimePlatform()
        {
            return RuntimePlatform.WindowsEditor;
        }

        /// <summary>
        /// Update runs in edit mode because of ExecuteInEditMode, which is what lets the inspector
        /// toggles take effect without entering play mode.
        /// </summary>
        private void Update()
        {
            if (selectAll)
            {
                selectAll = false;
                SelectAllPlatforms();
            }
            
            if (deselectAll)
            {
                deselectAll = false;
                DeselectAllPlatforms();
            }
        }

        private void SelectAllPlatforms()
        {
            var allRuntimePlatforms = (RuntimePlatform[])Enum.GetValues(typeof(RuntimePlatform));
            // Uses reflection to look up the enum field for each RuntimePlatform value and keeps
            // only values without an ObsoleteAttribute, so retired platforms are never added to
            // the list.
            var platformsNotObsolete = allRuntimePlatforms.Where(
                    runtimePlatform => typeof(RuntimePlatform)
                        .GetField(runtimePlatform.ToString())
                        .GetCustomAttributes(typeof(ObsoleteAttribute), false)
                        .Count() == 0)
                .ToArray();
            
            runtimePlatforms = platformsNotObsolete;
        }

        private void DeselectAllPlatforms()
        {
            runtimePlatforms = Array.Empty<RuntimePlatform>();
        }
    }
}
