/*
 * Selectable that, when invoked, plays a confirm sound and fades its parent UI element out to the
 * left. It then records in a static flag whether single player was chosen and asks the loading
 * screen to unload and load the serialized scene lists. Both branches make the same scene call;
 * they differ only in the flag value.
 */
using System.Collections.Generic;
using Produktivkeller.SimpleAudioSolution.Access;
using Produktivkeller.SimpleCodePatterns.Singleton;
using Produktivkeller.SimpleInput;
using Produktivkeller.SimpleUiKit.Core.Loading_Screen;
using Produktivkeller.SimpleUiKit.Core.Select;
using Produktivkeller.SimpleUiKit.Core.Simple_UI_Element;
using UnityEngine;

namespace _scripts._by_scene._game_mode_selection
{
    public class GameModeSelectable : Selectable
    {
        private static bool _hasSelectedSinglePlayer;

        /// <summary>
        /// Reads true on any console platform regardless of the stored choice. The static backing
        /// value outlives scene changes and is overwritten on every invocation.
        /// </summary>
        public static bool HasSelectedSinglePlayer
        {
            get => _hasSelectedSinglePlayer || Application.isConsolePlatform;
            private set => _hasSelectedSinglePlayer = value;
        }

        [SerializeField]
        private bool isSinglePlayer;

        [SerializeField]
        private List<string> scenesToLoad;

        [SerializeField]
        private List<string> scenesToUnload;

        protected override void OnInvoke()
        {
            SoundAccess.GetInstance().PlayOneShot2D("/SFX/Game Mode Selection/Game Mode Selectable/On Confirm");

            GetComponentInParent<SimpleUiElement>().FadeOutToLeft();

            if (isSinglePlayer)
            {
                HasSelectedSinglePlayer = true;
                
                LoadingScreen.Instance.FadeInAndUnloadAndLoad(scenesToUnload, scenesToLoad);
                
                return;
            }

            HasSelectedSinglePlayer = false;
            LoadingScreen.Instance.FadeInAndUnloadAndLoad(scenesToUnload, scenesToLoad);
        }
    }
}
