/*
 * Tracks and shows a player's voice chat state. The announcing, transmitting and muted flags are
 * networked. The player with input authority detects changes locally from the bound button and the
 * Photon Voice recorder and sends them through PlayerVoiceChatRPC, since these properties are
 * never written here. Change callbacks reconfigure the speaker for announcements and show a
 * localized mute notification, and every client refreshes the speak indicator image each frame.
 */
using Fusion;
using Photon.Voice.Unity;
using Produktivkeller.SimpleInput;
using Produktivkeller.SimpleInput.KeyBindings;
using JaldaLor.ShopSimulatorModding.Configuration;
using Produktivkeller.SimpleCodePatterns.Singleton;
using Produktivkeller.SimpleLocalization.Unity.Core;
using Produktivkeller.SimpleUiKit.Core.Loading_Screen;
using Produktivkeller.SimpleUiKit.Core.Notifications;
using JaldaLor.ShopSimulatorModding.Proximity_Voice_Chat;
using UnityEngine;
using UnityEngine.UI;
using Zenject;
using _modules._simple_fusion._scripts._core;
using _modules._simple_fusion._scripts._player;
using _scripts._by_scene._store._checking;
using _scripts._tools;


namespace _scripts._by_scene._photon_fusion._proximity_voice_chat
{
    public class PlayerProximityVoiceChat : NetworkBehaviour
    {
        [SerializeField] Image image;
        [SerializeField] Sprite announcementSprite;
        [SerializeField] Sprite notSpeakingSprite;
        [SerializeField] Sprite speakingSprite;
        [SerializeField] Sprite mutedSprite;
        [SerializeField] Color highlightColor;
        [SerializeField] Color defaultColor;
        [SerializeField] Color mutedColor;

        [SerializeField] PlayerVoiceChatRPC playerVoiceChatRPC;
        [SerializeField] ConfigureSpeakerForProximityVoiceChat configureSpeakerForProximityVoiceChat;
        
        /// <summary>
        /// OnChangedRender calls the named method on each client when the value changes.
        /// </summary>
        [Networked, OnChangedRender(nameof(OnIsMakingAnnouncementChanged))] public NetworkBool IsMakingAnnouncement { get; set; }
        [Networked] public NetworkBool IsCurrentlyTransmitting { get; set; }
        [Networked, OnChangedRender(nameof(OnIsMutedChanged))] public NetworkBool IsMuted { get; set; }

        [Inject] Recorder _recorder;
        [Inject] InputService _inputService;
        [Inject] Notifications _notifications;
        [Inject] FusionCore _fusionCore;
        [Inject] InteractionBlocker _interactionBlocker;

        /// <summary>
        /// Local copies of the last values sent, so an RPC goes out only when the recorder state
        /// changes rather than every frame.
        /// </summary>
        bool _isMuted;
        bool _isCurrentlyTransmitting;

        public override void Spawned()
        {
            UpdateSpeakIndicator();
        }

        void Update()
        {
            // Runs on every client before the authority check, so remote players' indicators
            // update too.
            UpdateSpeakIndicator();
            
            if (!HasInputAuthority)
                return;

            // Pressing the bound button starts an announcement and releasing it stops one; both go
            // through RPCs.
            if (_inputService.GetButtonDown(124))
            {
                playerVoiceChatRPC.RPC_StartMakingAnnouncement();
            }
            else if (_inputService.GetButtonUp(124))
            {
                playerVoiceChatRPC.RPC_StopMakingAnnouncement();
            }
            
            if (!_recorder)
                return;

            // Muted means recording is disabled. A change means the cached value differs, so
            // flipping the cached bool sets it to the recorder's current state before it is sent.
            var isMutedChanged = _isMuted != !_recorder.RecordingEnabled;
            var isCurrentlyTransmittingChanged = _isCurrentlyTransmitting != _recorder.IsCurrentlyTransmitting;
            if (isCurrentlyTransmittingChanged)
            {
                _isCurrentlyTransmitting = !_isCurrentlyTransmitting;
                playerVoiceChatRPC.RPC_ChangeIsCurrentlyTransmitting(_isCurrentlyTransmitting);
            }
            
            if (isMutedChanged)
            {
                _isMuted = !_isMuted;
                playerVoiceChatRPC.RPC_ChangeIsMuted(_isMuted);
            }
        }

        void OnIsMakingAnnouncementChanged()
        {
            configureSpeakerForProximityVoiceChat.OnIsMakingAnnouncementChanged();
        }

        void OnIsMutedChanged()
        {
            // Only the muted player's own client sees the notification, and never in single-player
            // mode.
            if (!Object.HasInputAuthority || _fusionCore.NetworkRunner.GameMode == GameMode.Single)
                return;
            
            var checkingCanvas = FindObjectOfType<CheckingCanvas>();
            bool checkingCanvasIsVisible = checkingCanvas && !checkingCanvas.IsHidden();
            
            // Suppressed while loading, outside the Store scene, or while the checking canvas,
            // common scene overlays or character selection are shown.
            if ((!LoadingScreen.Instance.IsHidden() || !LoadingScreen.Instance.IsSceneLoaded("Store")) ||
                 checkingCanvasIsVisible ||
                 _interactionBlocker.IsAnyCommonSceneElementVisible() || 
                 _interactionBlocker.IsCharacterSelectionVisible())
                return;

            var title = LocalizationService.Instance.ResolveLocalizationKey("notification.voice-chat.title");
            // The key suffix is "muted" or "not-muted", depending on the new value.
            var description = LocalizationService.Instance.ResolveLocalizationKey(
                $"notification.voice-chat.description.{(IsMuted ? "muted" : "not-muted")}");
            var notification = new Notification(title, description, 3);
            _notifications.Show(notification, false);
        }

        void UpdateSpeakIndicator() 
            => ShowSpeakerForOwnPlayer.ShowSpeakerForPlayer(this, image, mutedSprite, speakingSprite, 
                announcementSprite, defaultColor, highlightColor, mutedColor, notSpeakingSprite);

        /// <summary>
        /// Forwarded to the speaker configuration, where it scales the occlusion-adjusted volume.
        /// </summary>
        public void SetLocalVolumeModifier(float volume)
        {
            configureSpeakerForProximityVoiceChat.SetLocalVolumeModifier(volume);
        }

        public float GetLocalVolumeModifier()
        {
            return configureSpeakerForProximityVoiceChat.GetLocalVolumeModifier();
        }
    }
}
