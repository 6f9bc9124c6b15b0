/*
 * Represents one networked player in a Fusion session. On spawn, it injects its dependencies,
 * moves under the player manager and registers there. If this client controls it, it also sends
 * its Steam name to the state authority by RPC. When the replicated Name or IsHost values change,
 * callbacks update the text labels and raise C# events. Join and leave signals fire on spawn and
 * despawn; for players this client does not control, it also shows localized notifications and
 * plays sounds.
 */
using System;
using System.Collections.Generic;
using _modules._simple_fusion._scripts._dependency_injection;
using _modules._simple_fusion._scripts._player._signal;
using _modules._simple_fusion._signals;
using Fusion;
using Produktivkeller.SimpleAudioSolution.Access;
using Produktivkeller.SimpleCodePatterns.Singleton;
using Produktivkeller.SimpleLocalization.Unity.Core;
using Produktivkeller.SimpleUiKit.Core.Notifications;
using Steamworks;
using TMPro;
using UnityEngine;
using UnityEngine.Serialization;
using Zenject;

namespace _modules._simple_fusion._scripts._player
{
    public class Player : NetworkBehaviour
    {
        [SerializeField] private List<TMP_Text> playerNames;

        [Networked, OnChangedRender(nameof(Fusion_OnNameChanged))]
        [Tooltip("In Simple Fusion, the name is synchronized to all clients via [Networked]. This way, we get a consistent display name across multiple clients.")]
        [field: SerializeField]
        public NetworkString<_32> Name { get; private set; }
        
        [Networked, OnChangedRender(nameof(Fusion_OnIsHostChanged))]
        [Tooltip("Whether the player is the host of the session. This is updated by the Matchmaking scripts.")]
        [field: SerializeField]
        public NetworkBool IsHost { get; set; }
        
        [Networked, Tooltip("The prefab for the object that the player wants to access. This is assigned when the player enters a multiplayer interaction.")]
        [FormerlySerializedAs("ExchangeTarget")] [field: SerializeField]
        public MultiplayerInteractionTarget MultiplayerInteractionTarget { get; set; }
        
        /// <summary>
        /// These injected fields are filled by FusionInjector at the start of Spawned, so they are
        /// null until that call.
        /// </summary>
        [Inject] private PlayerManager _playerManager;
        [Inject] private SignalBus _signalBus;
        [Inject] private Notifications _notifications;

        public event Action<string> OnNameChanged;
        public event Action<bool> OnIsHostChanged;
        
        /// <summary>
        /// Runs on each client whenever the replicated Name changes. Labels and subscribers update
        /// for every player, but the join notification and sounds are skipped for the locally
        /// controlled player, so a client only announces others.
        /// </summary>
        public void Fusion_OnNameChanged()
        {
            ApplyName();
            
            OnNameChanged?.Invoke(Name.Value);
            
            if (Object.HasInputAuthority)
                return;
            
            // Player joined notification
            var title = LocalizationService.Instance.ResolveLocalizationKey("player-joined-notification.title");
            var description = LocalizationService.Instance.ResolveLocalizationKey("player-joined-notification.description");
            // The localized description is treated as a format string, and the player's name fills
            // its first placeholder.
            description = string.Format(description, Name);
            var notification = new Notification(
                title,
                description,
                3f);
            
            _notifications.Show(notification);
            
            // Play sound effects
            SoundAccess.GetInstance().PlayOneShot2D("/SFX/Shop/Join and Leave/Player Joined Ping", isUI: true);
            SoundAccess.GetInstance().PlayOneShot2D("/SFX/Shop/Join and Leave/Player Joined Voice", isUI: true);
        }

        private void ApplyName()
        {
            // Unity's overloaded truth check on the network object returns early while it is
            // missing or destroyed, before the networked Name is read.
            if (!Object)
                return;
            
            foreach (var playerName in playerNames)
            {
                playerName.text = Name.Value;
            }
        }

        public void Fusion_OnIsHostChanged()
        {
            OnIsHostChanged?.Invoke(IsHost);
        }

        public override void Spawned()
        {
            // Injection must come first, because _playerManager and _signalBus are used right
            // after it.
            FusionInjector.Instance.Inject(gameObject);
            transform.SetParent(_playerManager.transform);
            _playerManager.Register(this);

            if (Object.HasInputAuthority)
            {
                // Sends an empty string when Steam is not initialized, which leaves
                // GetNameFromPlatformIfPossible to fall back to the default name.
                RPC_ToServer_ChangeName(SteamClient.IsValid ? SteamClient.Name.Trim() : "");
            }
            
            _signalBus.Fire(new PlayerJoinedSignal { Player = this });

            // Applies whatever Name holds at spawn, so the labels are set even before any change
            // callback runs.
            ApplyName();
        }

        /// <summary>
        /// Only the input authority can send this, and it runs on the state authority. The
        /// assignment there replicates and triggers Fusion_OnNameChanged on clients.
        /// </summary>
        [Rpc(RpcSources.InputAuthority, RpcTargets.StateAuthority)]
        private void RPC_ToServer_ChangeName(string n)
        {
            Name = n;
        }
        
        public override void Despawned(NetworkRunner runner, bool hasState)
        {
            _signalBus.Fire(new PlayerLeftSignal { Player = this });
            _playerManager.Unregister(this);
            
            // As with joining, the local player gets no leave notification for itself.
            if (Object.HasInputAuthority)
                return;
            
            // Player left notification
            
            var title = LocalizationService.Instance.ResolveLocalizationKey("player-left-notification.title");
            var description = LocalizationService.Instance.ResolveLocalizationKey("player-left-notification.description");
            description = string.Format(description, Name);
            var notification = new Notification(
                title,
                description,
                3f);
            
            _notifications.Show(notification);
            
            // Play sound effects
            SoundAccess.GetInstance().PlayOneShot2D("/SFX/Shop/Join and Leave/Player Left Ping", isUI: true);
            SoundAccess.GetInstance().PlayOneShot2D("/SFX/Shop/Join and Leave/Player Left Voice", isUI: true);
        }

        public string GetNameFromPlatformIfPossible()
        {
            // A name that is blank or only whitespace falls back to the localized default name
            // plus the player id; for id 3, that gives the default name followed by " 3".
            return !string.IsNullOrWhiteSpace(Name.Value)
                ? Name.Value
                : LocalizationService.Instance.ResolveLocalizationKey("default-player-name") + " " + Object.InputAuthority.PlayerId;
        }

        /// <summary>
        /// The id is the same string as the display name, so it follows any change to Name.
        /// </summary>
        public string GetId()
        {
            return GetNameFromPlatformIfPossible();
        }
    }
}
