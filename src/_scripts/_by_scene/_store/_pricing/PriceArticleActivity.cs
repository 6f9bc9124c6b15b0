/*
 * Puts one player into and out of the state of pricing the article of the shelf compartment that
 * owns this object. StartForPlayer and StopForPlayer run as a pair. On every peer, the player's
 * movement is disabled and the pricing animation plays. Only the peer with input authority over
 * that player also opens PriceArticleDialog, hides the first-person pointer, blocks the menu key
 * and unlocks input. StopForPlayer undoes each of these steps.
 */
using _modules._simple_fusion._scripts._player;
using _scripts._by_scene._store._common;
using _scripts._by_scene._store._delivery;
using _scripts._by_scene._store._menu;
using _scripts._by_scene._store._shelf;
using Fusion;
using Produktivkeller.SimpleInput;
using Zenject;

namespace _scripts._by_scene._store._pricing
{
    public class PriceArticleActivity : NetworkBehaviourInStore, IMultiplayerActivity
    {
        [Inject] private PlayerManager _playerManager;
        [Inject] private FirstPersonPointer _firstPersonPointer;
        [Inject] private InputService _inputService;
        [Inject] private PriceArticleDialog _priceArticleDialog;
        [Inject] private OpenMenuByKeyWhenAllowed _openMenuByKeyWhenAllowed;

        private PlayerRef _playerRef;
        private Player _player;

        public void StartForPlayer(PlayerRef playerRef)
        {
            _playerRef = playerRef;

            _player = _playerManager.Get(playerRef);
            _player.GetComponent<PlayerMovement>().enabled = false;
            _player.GetComponent<PlayerAnimation>().StartChangingPriceOfArticle();

            if (_player.HasInputAuthority)
            {
                _openMenuByKeyWhenAllowed.DoNotOpenMenu();

                _priceArticleDialog.Show(GetComponentInParent<ShelfCompartmentInStore>());
                _firstPersonPointer.gameObject.SetActive(false);
                _inputService.Unlock();
            }
        }

        public void StopForPlayer(PlayerRef playerRef)
        {
            // A stop for any PlayerRef other than the one stored by StartForPlayer is ignored.
            if (_playerRef != playerRef)
            {
                return;
            }

            // _player is set to null at the end, so a second stop returns here instead of
            // restoring movement twice.
            if (!_player)
            {
                return;
            }

            if (_player.HasInputAuthority)
            {
                _openMenuByKeyWhenAllowed.AllowOpenMenu();

                _firstPersonPointer.gameObject.SetActive(true);
                _inputService.Lock();
                _priceArticleDialog.Close();
            }

            _player.GetComponent<PlayerMovement>().enabled = true;
            _player.GetComponent<PlayerAnimation>().StopChangingPriceOfArticle();

            _player = null;
        }
    }
}
