/*
 * When a save slot is confirmed, this code works out the slot's index and stores it in the static
 * SaveSlot. It loads that slot through Persistence, plays a confirm sound and swaps scenes through
 * the LoadingScreen singleton. The select path for single player starts the launcher and loads the
 * Store scene, with CanStartLoading handed to the loading screen. The select path for anything
 * else goes to the Host Screen. The add path writes the current scenario from SubBrandProvider
 * into the slot, then opens Shop Configuration.
 */
using System.Collections.Generic;
using _modules._simple_fusion._scripts._core;
using _scripts._by_scene._game_mode_selection;
using _scripts._save_system;
using _scripts._sub_brand;
using Produktivkeller.SimpleAudioSolution.Access;
using Produktivkeller.SimpleCodePatterns.Singleton;
using Produktivkeller.SimpleUiKit.Core.Loading_Screen;
using Produktivkeller.SimpleUiKit.Core.Save_Slot_Selection;
using UnityEngine;
using Zenject;

namespace _scripts._by_scene._save_slot_selection
{
    public class SaveSlotButtonForShopSimulator : SaveSlotButtonOverride
    {
        [Inject] private Launcher _launcher;
        [Inject] private Persistence _persistence;
        
        /// <summary>
        /// An empty or whitespace key turns the confirm sound off, because PlayConfirmSound returns
        /// early.
        /// </summary>
        [SerializeField] private string invokeSoundKey = "/SFX/Save Slot Selection/Save Slot Button/Confirm";
        
        /// <summary>
        /// Shared static index of the most recently chosen slot; it stays -1 until
        /// ExecuteSelectOverride or ExecuteAddOverride has run.
        /// </summary>
        public static int SaveSlot = -1;

        public override void ExecuteSelectOverride()
        {
            // The slot index is recorded and loaded before any scene change, so the next scene
            // starts with this slot's data.
            SaveSlot = GetSaveSlot();
            _persistence.Load(SaveSlot);
            
            PlayConfirmSound();

            if (GameModeSelectable.HasSelectedSinglePlayer)
            {
                _launcher.StartSinglePlayer();

                // StartSinglePlayer is called first, so the launcher's SinglePlayerHasStarted
                // flag, which CanStartLoading returns, can become true while the loading screen
                // uses it as loadDataInBetween.
                LoadingScreen.Instance.FadeInAndUnloadAndLoad(
                    new List<string>{"Save Slot Selection"},
                    new List<string>{"Store"},
                    loadDataInBetween: CanStartLoading,
                    injectInto: null);
            }
            else
            {
                // This branch only swaps scenes; it does not start the launcher.
                LoadingScreen.Instance.FadeInAndUnloadAndLoad(
                    new List<string>{"Save Slot Selection"},
                    new List<string>{"Host Screen"});
            }
        }

        public override void ExecuteAddOverride()
        {
            SaveSlot = GetSaveSlot();
            _persistence.Load(SaveSlot);
            
            GoToShopConfiguration();
        }

        private void GoToShopConfiguration()
        {
            PlayConfirmSound();

            // The scenario from SubBrandProvider is stored in the freshly loaded slot before
            // configuration opens.
            _persistence.SetScenario(SubBrandProvider.ScenarioId, SubBrandProvider.ContentSource);

            LoadingScreen.Instance.FadeInAndUnloadAndLoad(
                new List<string>{"Save Slot Selection"},
                new List<string>{"Shop Configuration"});
        }

        private void PlayConfirmSound()
        {
            if (string.IsNullOrWhiteSpace(invokeSoundKey)) return;
            
            SoundAccess.GetInstance().PlayOneShot2D(invokeSoundKey);
        }
        
        private int GetSaveSlot()
        {
            // The index is the enclosing SaveSlot's position among its siblings, so hierarchy
            // order defines slot numbers; for example, the third slot child gives 2.
            return GetComponentInParent<SaveSlot>().transform.GetSiblingIndex();
        }

        private bool CanStartLoading()
        {
            return _launcher.SinglePlayerHasStarted;
        }
    }
}
