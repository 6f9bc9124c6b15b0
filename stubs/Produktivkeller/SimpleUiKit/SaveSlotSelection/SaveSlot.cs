// Stand-in for Produktivkeller.SimpleUiKit (outside toolkit): one save slot button; its slot number is its
// position among its siblings. At start it asks the save service whether the slot holds a game and tells
// the ISaveSlotCallbacks below it; a click runs the SaveSlotButtonOverride below it.
using Produktivkeller.SimpleSaveSystem.Core;
using UnityEngine;
using UnityEngine.EventSystems;
using Zenject;

namespace Produktivkeller.SimpleUiKit.Core.Save_Slot_Selection
{
    public class SaveSlot : MonoBehaviour, IPointerClickHandler
    {
        [Inject] private ISaveService _saveService;

        private bool _used;

        private void Start()
        {
            var slot = transform.GetSiblingIndex();
            _used = _saveService.Exists(slot);
            var callbacks = GetComponentInChildren<ISaveSlotCallbacks>();
            if (callbacks == null) return;

            if (!_used)
            {
                callbacks.MarkAsEmpty();
                return;
            }

            // The service only hands out the save game of the slot it has loaded.
            _saveService.Load(slot);
            callbacks.MarkAsAvailable(_saveService.GetSaveGame());
        }

        public void OnPointerClick(PointerEventData eventData)
        {
            var buttonOverride = GetComponentInChildren<SaveSlotButtonOverride>();
            if (_used) buttonOverride.ExecuteSelectOverride();
            else buttonOverride.ExecuteAddOverride();
        }
    }
}
