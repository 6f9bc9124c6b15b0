/*
 * Shows one player in the player list with a name, a speaking icon, a local volume slider and a
 * kick button. Apply binds the player and its list. Each frame the entry refreshes the speaker
 * icon. While it is selected and does not belong to the local player, left and right adjust the
 * volume, and when the local peer is the server, submit kicks the player.
 */
using _modules._simple_fusion._scripts._core;
using _modules._simple_fusion._scripts._player;
using _scripts._by_scene._photon_fusion._proximity_voice_chat;
using _scripts._by_scene._store._common;
using Produktivkeller.SimpleInput;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using Zenject;
using Selectable = Produktivkeller.SimpleUiKit.Core.Select.Selectable;

namespace _scripts._by_scene._store._player_list
{
    public class PlayerListEntry : Selectable
    {
        private const int UiLeftAction = 62;
        private const int UiRightAction = 65;
        private const int UiSubmitAction = 104;

        [SerializeField] private Image speakerImage;
        [SerializeField] private TMP_Text playerNameText;
        [SerializeField] private TMP_Text volumeText;
        [SerializeField] private Sprite announcementSprite;
        [SerializeField] private Sprite speakingSprite;
        [SerializeField] private Sprite mutedSprite;
        [SerializeField] private Color highlightColor;
        [SerializeField] private Color defaultColor;
        [SerializeField] private Color mutedColor;
        [SerializeField] private Slider volumeSlider;
        [SerializeField] private Button kickButton;

        [Inject] private FusionCore _fusionCore;
        [Inject] private PlayerManager _playerManager;
        [Inject] private InputService _inputService;

        private Player _player;
        private PlayerList _playerList;

        /// <summary>
        /// Must be called once after creation; until a player is set, Update returns early and
        /// UpdateName shows "-".
        /// </summary>
        public void Apply(Player player, PlayerList playerList)
        {
            _player = player;
            _playerList = playerList;

            player.OnNameChanged += OnNameChanged;
            UpdateName();

            volumeSlider.value = player.GetComponent<PlayerProximityVoiceChat>().GetLocalVolumeModifier();
            // The volume for the player this peer controls cannot be changed: the slider is made
            // non-interactive and its handle area is hidden.
            if (player.Object.HasInputAuthority)
            {
                volumeSlider.interactable = false;
                volumeSlider.transform.Find("Handle Slide Area").gameObject.SetActive(false);
                volumeText.color = defaultColor;
            }
        }

        private void OnNameChanged(string n)
        {
            UpdateName();
        }

        private void UpdateName()
        {
            // A destroyed or unset player shows "-".
            if (!_player)
            {
                playerNameText.text = "-";
                return;
            }

            string name = _player.GetNameFromPlatformIfPossible();
            if (_player.Object.HasInputAuthority)
            {
                name = BoldText.ApplyTo(name);
            }

            playerNameText.text = name;
        }

        private void Update()
        {
            if (!_player)
            {
                return;
            }

            ShowSpeakerForOwnPlayer.ShowSpeakerForPlayer(_player.GetComponent<PlayerProximityVoiceChat>(),
                speakerImage, mutedSprite, speakingSprite, announcementSprite, defaultColor,
                highlightColor, mutedColor);

            // The kick button is visible only for another player's entry, on the server, while
            // this entry is selected.
            kickButton.gameObject.SetActive(_player != _playerManager.GetLocalPlayer() && _fusionCore.IsServer &&
                                            _playerList.IsSelected(this));
            if (_player == _playerManager.GetLocalPlayer() || !_playerList.IsSelected(this))
            {
                return;
            }

            float val = volumeSlider.value;

            if (_inputService.GetButton(UiRightAction))
            {
                // Holding a direction moves the slider by Time.deltaTime per frame, so sweeping
                // the full 0–1 range takes about one second; when both are held, left wins because
                // it is applied last.
                val = volumeSlider.value + Time.deltaTime;
            }

            if (_inputService.GetButton(UiLeftAction))
            {
                val = volumeSlider.value - Time.deltaTime;
            }

            volumeSlider.value = Mathf.Clamp(val, 0.0f, 1.0f);

            if (kickButton.gameObject.activeSelf && _inputService.GetButtonDown(UiSubmitAction))
            {
                Kick();
            }
        }

        public void ChangeVolume(float volume)
        {
            // The percent is truncated, for example 0.456 gives "45%"; the text updates even when
            // no player is bound.
            volumeText.text = ((int)(volume * 100)) + "%";

            if (!_player)
            {
                return;
            }

            _player.GetComponent<PlayerProximityVoiceChat>().SetLocalVolumeModifier(volume);
        }

        public void Kick()
        {
            // Kicks through FusionCore using the player's input authority reference.
            _fusionCore.Kick(_player.Object.InputAuthority);
        }
    }
}
