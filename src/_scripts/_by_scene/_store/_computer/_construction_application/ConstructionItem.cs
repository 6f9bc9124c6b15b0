/*
 * One clickable entry in the construction list, bound to an extension progression and to a parent
 * container that the spawner assigns before spawning. On store initialization it shows the
 * progression's localized name and moves itself under that container's UI. A click is sent as an
 * RPC through the local player rather than selecting anything directly. Select and
 * DeselectImmediate play the select effects found on the same object.
 */
using System.Collections.Generic;
using System.Linq;
using Produktivkeller.SimpleAudioSolution.Access;
using _modules._simple_fusion._scripts._core;
using _modules._simple_fusion._scripts._player;
using Produktivkeller.SimpleUiKit.Core.Select.Effects;
using _scripts._by_scene._common._networking;
using _scripts._by_scene._store._common;
using _scripts._by_scene._store._computer._common;
using _scripts._by_scene._store._progression;
using Fusion;
using TMPro;
using UnityEngine;
using UnityEngine.EventSystems;
using Zenject;

namespace _scripts._by_scene._store._computer._construction_application
{
    [NetworkBehaviourWeaved(4)]
    public partial class ConstructionItem : NetworkBehaviourInStore, IPointerDownHandler, IItem
    {
        [SerializeField] private TMP_Text nameText;

        /// <summary>
        /// Optional injection, so the field stays null where no FusionCore binding exists.
        /// </summary>
        [InjectOptional] private FusionCore _fusionCore;
        private List<ISelectEffect> _selectEffects;
        /// <summary>
        /// Exposes this behaviour's NetworkObject through IItem so the container can despawn the
        /// entry.
        /// </summary>
        Fusion.NetworkObject IItem.Object => Object;

        protected override void OnInitializeInStore()
        {
            // Both handlers run once here, so the name and parent match the values assigned at
            // spawn.
            OnExtensionProgressionInStoreChanged();
            OnContainerForConstructionItemsChanged();
        }

        private void InitializeIfNecessary()
        {
            // Effects are gathered once, on first use; components added later are not picked up.
            if (_selectEffects != null) return;

            _selectEffects = GetComponents<ISelectEffect>().ToList();
        }

        private void OnExtensionProgressionInStoreChanged()
        {
            if (ExtensionProgressionInStore == null) return;
            UpdateUi();
        }

        private void OnContainerForConstructionItemsChanged()
        {
            // Places the entry inside the container's UI so it appears in the list.
            MoveToNewParent.MoveUiElement(transform, ContainerForConstructionItems);
        }

        private void UpdateUi()
        {
            if (!ExtensionProgressionInStore) return;

            // The name is resolved in whatever language is active at the time of the call.
            nameText.text = contentLocalization.ResolveExtensionProgressionName(ExtensionProgressionInStore.GetExtensionProgression());
        }

        public JaldaLor.ShopSimulatorModding.Progression.ExtensionProgression GetExtensionProgression()
        {
            return ExtensionProgressionInStore.GetExtensionProgression();
        }

        public void OnPointerDown(PointerEventData eventData)
        {
            // Selection is routed through the local player's shop RPC with the enclosing
            // application and this item; nothing changes locally here.
            _fusionCore.LocalPlayer.GetComponent<PlayerShopRPC>().RPC_SelectConstructionItem(GetComponentInParent<ConstructionApplication>(), this);
        }

        public void Select(bool withSound = true)
        {
            InitializeIfNecessary();

            _selectEffects.ForEach(s => s.Select());

            // Pass false to select without the sound.
            if (withSound) SoundAccess.GetInstance().PlayOneShot2D("/SFX/Shop/Desk In Store/Select Selectable");
        }

        public void DeselectImmediate()
        {
            InitializeIfNecessary();

            _selectEffects.ForEach(s => s.DeselectImmediate());
        }
    }
}
