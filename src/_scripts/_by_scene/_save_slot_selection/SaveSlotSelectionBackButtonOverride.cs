/*
 * Handles back from the save slot screen by unloading it together with a second scene: consoles go
 * to Start Screen, others go to Game Mode Selection for single player and Connect or Host Screen
 * otherwise.
 */
using System.Collections.Generic;
using _scripts._by_scene._game_mode_selection;
using _scripts._scene_transitions;
using Produktivkeller.SimpleCodePatterns.Singleton;
using Produktivkeller.SimpleUiKit.Core.Loading_Screen;
using UnityEngine;

namespace _scripts._by_scene._save_slot_selection
{
    public class SaveSlotSelectionBackButtonOverride : BackButtonOverride
    {
        public override void ExecuteBehaviour()
        {
            // Consoles return here, so the game mode choice is never consulted on them.
            if (Application.isConsolePlatform)
            {
                LoadingScreen.Instance.FadeInAndUnloadAndLoad(new List<string>{"Save Slot Selection", "Photon Fusion"}, new List<string>{"Start Screen"});
                return;
            }
            
            LoadingScreen.Instance.FadeInAndUnloadAndLoad(
                new List<string>{"Save Slot Selection", "Photon Fusion"},
                new List<string>{GameModeSelectable.HasSelectedSinglePlayer ? "Game Mode Selection" : "Connect or Host Screen"});
        }
    }
}
