/*
 * Each frame, updates the local player's name and voice icon from their PlayerProximityVoiceChat.
 * Frames where the player or its network object isn't available yet are skipped. The icon logic
 * lives in the static ShowSpeakerForPlayer, which takes all sprites and colors as arguments and
 * can be called for any player.
 */
using _modules._simple_fusion._scripts._player;
using _scripts._by_scene._store._common;
using Produktivkeller.SimpleLocalization.Unity.Core;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using Zenject;

namespace _scripts._by_scene._photon_fusion._proximity_voice_chat
{
    public class ShowSpeakerForOwnPlayer : MonoBehaviourInStore
    {
        [SerializeField]
        private Image icon;

        [SerializeField]
        private TMP_Text playerName;

        [SerializeField]
        private Sprite announcementSprite;

        [SerializeField]
        private Sprite speakingSprite;

        [SerializeField]
        private Sprite mutedSprite;

        [SerializeField]
        private Color highlightColor;

        [SerializeField]
        private Color defaultColor;

        [SerializeField]
        private Color mutedColor;

        [Inject]
        private PlayerManager _playerManager;

        private PlayerProximityVoiceChat _playerProximityVoiceChat;

        protected override void OnUpdate()
        {
            Player player = _playerManager.GetLocalPlayer();

            if (!player || !player.Object)
            {
                return;
            }

            // Looked up again every frame rather than cached, so a new local player object is
            // picked up.
            _playerProximityVoiceChat = player.GetComponent<PlayerProximityVoiceChat>();

            if (!_playerProximityVoiceChat || !_playerProximityVoiceChat.Object)
            {
                return;
            }

            playerName.text = player.GetNameFromPlatformIfPossible();

            ShowSpeakerForPlayer(
                _playerProximityVoiceChat, icon, mutedSprite, speakingSprite, announcementSprite, defaultColor, highlightColor, mutedColor
            );
        }

        public static void ShowSpeakerForPlayer(
            PlayerProximityVoiceChat playerProximityVoiceChat, Image image, Sprite mutedSprite, Sprite speakingSprite, Sprite announcementSprite, Color defaultColor,
            Color highlightColor, Color mutedColor, Sprite notSpeakingSprite = null
        )
        {
            // Without a live voice component the icon shows the muted sprite, and its color is
            // left as it was.
            if (!playerProximityVoiceChat || !playerProximityVoiceChat.Object)
            {
                image.sprite = mutedSprite;
                return;
            }

            // Priority is muted, then announcement, then transmitting, else idle. The default
            // color is set first, so only the muted and highlighted cases override it.
            image.color = defaultColor;

            if (playerProximityVoiceChat.IsMuted)
            {
                image.sprite = mutedSprite;
                image.color = mutedColor;
                return;
            }

            if (playerProximityVoiceChat.IsMakingAnnouncement)
            {
                image.sprite = announcementSprite;
                image.color = highlightColor;
                return;
            }

            if (playerProximityVoiceChat.IsCurrentlyTransmitting)
            {
                image.sprite = speakingSprite;
                image.color = highlightColor;
                return;
            }

            // The idle state uses notSpeakingSprite when one is given, otherwise the speaking
            // sprite, in the default color.
            image.sprite = notSpeakingSprite ? notSpeakingSprite : speakingSprite;
        }
    }
}
