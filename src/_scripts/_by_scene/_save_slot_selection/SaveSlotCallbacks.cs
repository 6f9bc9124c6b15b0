/*
 * Fills one save slot's display: MarkAsEmpty hides the listed elements, and MarkAsAvailable shows
 * them and, when the save game holds a "saveData" entry, sets the slider, the percentage text and
 * the scenario name.
 */
using System.Collections.Generic;
using _scripts._save_system;
using Produktivkeller.SimpleSaveSystem.Core.Save_Game_Data;
using Produktivkeller.SimpleUiKit.Core.Save_Slot_Selection;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace _scripts._by_scene._save_slot_selection
{
    public class SaveSlotCallbacks : MonoBehaviour, ISaveSlotCallbacks
    {
        [SerializeField] private List<GameObject> elementsToEnableForSaveGame;
        [SerializeField] private Slider slider;
        [SerializeField] private TMP_Text scenarioNameText;
        [SerializeField] private TMP_Text completionRateText;

        public void MarkAsEmpty()
        {
            foreach (var element in elementsToEnableForSaveGame)
            {
                element.SetActive(false);
            }
        }

        public void MarkAsAvailable(SaveGame saveGame)
        {
            foreach (var element in elementsToEnableForSaveGame)
            {
                element.SetActive(true);
            }
            
            SaveData saveData = saveGame.Get<SaveData>("saveData");
           
            // Without a "saveData" entry the elements stay visible but the slider and texts keep
            // whatever values they had before.
            if (saveData == null) return;

            slider.value = saveData.CompletionRate;
            // The "P" format multiplies by 100 and adds a percent sign; 0.42 shows as about 42.00
            // %, with spacing and symbol set by the current culture.
            completionRateText.text = $"{saveData.CompletionRate:P}";
            scenarioNameText.text = saveData.ScenarioName;
        }
    }
}
