/*
 * A networked open/closed shop sign that places itself on whichever EntrySignMarker is in the
 * scene and shows localized open or closed text on that marker. Only the state authority writes
 * IsOpen: it sets the sign closed when spawned, at the end of the day and when the day changes.
 * When the extension progression changes, the sign searches for a new marker and, if there is one,
 * moves to it, adds an outline and fits its interaction collider. Each refresh of the open state
 * rewrites the text and fires ShopIsOpenChanged.
 */
using System;
using _modules._simple_fusion._scripts._player;
using _scripts._by_scene._store._common;
using _scripts._by_scene._store._common._placer;
using _scripts._by_scene._store._progression;
using _scripts._by_scene._store._time;
using Fusion;
using Produktivkeller.SimpleAudioSolution.Access;
using Produktivkeller.SimpleCodePatterns.Singleton;
using Produktivkeller.SimpleLocalization.Unity.Components;
using Produktivkeller.SimpleLocalization.Unity.Core;
using JaldaLor.ShopSimulatorModding.Entry_Sign;
using JaldaLor.ShopSimulatorModding.Environment;
using TMPro;
using UnityEngine;
using Zenject;

namespace _scripts._by_scene._store._entry_sign
{
    public partial class EntrySign : NetworkBehaviourInStore, ILocalized
    {
        [Inject] private SignalBus _signalBus;
        
        private TMP_Text _text;
        private EntrySignMarker _entrySignMarker;

        /// <summary>
        /// Set by the most recently spawned instance.
        /// </summary>
        public static EntrySign Instance { get; private set; }
        
        public override void Spawned()
        {
            Instance = this;
            // The state authority starts every spawn closed; other peers refresh their display
            // from the current IsOpen value.
            if (HasStateAuthority)
            {
                IsOpen = false;
                return;
            }

            OnIsOpenChanged();
        }

        protected override void OnInitializeInStore()
        {
            _signalBus.Subscribe<ExtensionProgressionStateChangedSignal>(OnExtensionProgressionStateChanged);
            _signalBus.Subscribe<EndOfDaySignal>(OnEndOfDaySignal);
            _signalBus.Subscribe<DayChangedSignal>(OnDayChangedSignal);
            
            // Connects to a marker on initialization, since the progression signal only covers
            // later changes.
            SearchNewMarkerAndConnectWithIt();
        }

        private void OnEndOfDaySignal()
        {
            if (!HasStateAuthority)
            {
                return;
            }

            if (IsOpen)
            {
                IsOpen = false;
            }
        }
        
        private void OnExtensionProgressionStateChanged()
        {
            SearchNewMarkerAndConnectWithIt();
        }

        private void SearchNewMarkerAndConnectWithIt()
        {
            var entrySignMarker = FindObjectOfType<EntrySignMarker>();
            // No marker, or the same marker as before, leaves everything unchanged, so repeated
            // progression signals only act when a different marker appears.
            if (entrySignMarker == null)
            {
                return;
            }

            if (entrySignMarker == _entrySignMarker)
            {
                return;
            }

            MoveToNewPosition(entrySignMarker);
            
            var entrySignOutline = FindObjectOfType<EntrySignOutline>();
            // The outline goes on the EntrySignOutline object and is handed to the interaction
            // target; the collider is then fitted around that same object.
            var outline = OutlineAdder.AddOutline(entrySignOutline.gameObject, Outline.Mode.OutlineAll);
            GetComponent<MultiplayerInteractionTarget>().SetOutline(outline);

            InteractionColliderPlacer.Place(entrySignOutline, GetComponent<BoxCollider>());

            _entrySignMarker = entrySignMarker;

            _text = _entrySignMarker.GetComponentInChildren<TMP_Text>();
            FontSetter.Instance.SetOnSigns(_text, false);

            // Refreshes the text on the new marker and fires the changed signal now that a text
            // exists.
            OnIsOpenChanged();
        }

        private void MoveToNewPosition(EntrySignMarker entrySignMarker)
        {
            // Only the state authority moves the transform.
            if (!HasStateAuthority)
            {
                return;
            }

            if (entrySignMarker == null)
            {
                return;
            }

            var t = entrySignMarker.transform;
            transform.SetPositionAndRotation(t.position, t.rotation);
        }

        private void OnDayChangedSignal()
        {
            if (!HasStateAuthority)
            {
                return;
            }
            
            IsOpen = false;
        }

        private void OnIsOpenChanged()
        {
            // With no marker text yet, nothing is shown and ShopIsOpenChanged is not fired either.
            if (!_text)
            {
                return;
            }
 
            UpdateText();

            _signalBus.Fire(new ShopIsOpenChanged());
        }

        private void UpdateText()
        {
            if (!_text)
            {
                return;
            }

            // Builds the key "entry-sign.open" or "entry-sign.closed" from the current state.
            var locKeySuffix = IsCurrentlyOpen() ? "open" : "closed";
            var text = LocalizationService.Instance.ResolveLocalizationKey($"entry-sign.{locKeySuffix}");
            _text.text = text;
        }

        public bool IsCurrentlyOpen()
        {
            // Reports closed while the behaviour has no network object, so callers can ask before
            // spawn.
            if (!Object)
            {
                return false;
            }

            return IsOpen;
        }

        public void OnLanguageHasChanged()
        {
            UpdateText();
        }

        /// <summary>
        /// Explicit ILocalized member returning this component's own GameObject.
        /// </summary>
        GameObject ILocalized.gameObject => gameObject;
    }

    /// <summary>
    /// Carries no data; listeners read EntrySign.Instance.IsCurrentlyOpen for the new state.
    /// </summary>
    public class ShopIsOpenChanged
    {
    }
}
