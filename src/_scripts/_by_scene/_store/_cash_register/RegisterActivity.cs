/*
 * Runs the cash register activity for either a player or a worker. Seating a player disables
 * movement, starts the sitting animation and moves the collider to a stationary layer. For the
 * local player it also enables the register camera and shows a tutorial. While the player is
 * seated, OnUpdate reads the register state and uses a camera raycast so the local player can
 * scan, take payment, use the card reader or count and submit change, each through
 * PlayerRegisterRPC. FixedUpdateNetwork pulls the player to the seat. StopForPlayer reverses this
 * and restores the collision layers half a second later. A worker instead hands every update to
 * CashRegisterActivityForWorker.
 */
using System.Collections;
using _modules._simple_fusion._scripts._player;
using _scripts._by_scene._store._article;
using _scripts._by_scene._store._delivery;
using _scripts._by_scene._store._menu;
using _scripts._by_scene._store._on_screen_controls;
using _scripts._by_scene._store._tutorial;
using _scripts._by_scene._store._worker;
using _scripts._by_scene._store._common;
using Cinemachine;
using Fusion;
using Fusion.Addons.SimpleKCC;
using Produktivkeller.SimpleAudioSolution.Access;
using Produktivkeller.SimpleCoroutines;
using Produktivkeller.SimpleInput;
using Produktivkeller.SimpleTools.Raycaster;
using JaldaLor.ShopSimulatorModding.Cash_Register;
using UnityEngine;
using Zenject;

namespace _scripts._by_scene._store._cash_register
{
    public class RegisterActivity : NetworkBehaviourInStore, IMultiplayerActivity, IWorkerActivity
    {
        public ChangeScreen changeScreen;

        public CardReader cardReader;

        [SerializeField] private CashRegisterInStore cashRegisterInStore;
        [SerializeField] private CinemachineVirtualCamera cinemachineVirtualCamera;
        [SerializeField] private float movementSpeed;

        [Inject] private InputService _inputService;

        [Inject] private PlayerManager _playerManager;

        [Inject] private Produktivkeller.SimpleTools.Raycaster.Raycaster _raycaster;

        [Inject] private OpenMenuByKeyWhenAllowed openMenuByKeyWhenAllowed;

        [Inject] private OnScreenControls _onScreenControls;

        [Inject] private TutorialDialog _tutorialDialog;

        [Inject] private _tools.InteractionBlocker _interactionBlocker;

        public Transform playerPositionTransform;
        private PlayerRef _playerRef;
        private WorkerInStore _workerInStore;
        /// <summary>
        /// These three fields are passed by ref to CashRegisterActivityForWorker.OnUpdate, so the
        /// worker's timing and last-seen state persist here between frames.
        /// </summary>
        private float _timeOfLastWorkerAction;
        private float _timeOfScanPhaseStarted;
        private RegisterState _previousRegisterState;
        private Player _player;
        /// <summary>
        /// Set once leaving begins. It stops both input handling and the pull toward the seat while
        /// the layer reset is pending.
        /// </summary>
        private bool _moveBackwards;
        public void StartForPlayer(PlayerRef playerRef)
        {
            _moveBackwards = false;
            _playerRef = playerRef;

            _player = _playerManager.Get(playerRef);

            // With movement disabled, only FixedUpdateNetwork positions the player at the seat.
            _player.GetComponent<PlayerMovement>().enabled = false;
            _player.GetComponent<PlayerAnimation>().StartSitting();
            
            // While seated, the player sits on the stationary layer and collides only with Ground.
            _player.GetComponent<SimpleKCC>().SetColliderLayer(LayerMask.NameToLayer("Player - Stationary Activity"));
            _player.GetComponent<SimpleKCC>().SetCollisionLayerMask(LayerMask.GetMask("Ground"));

            // Menu, camera and tutorial changes happen only on the peer with input authority.
            // Other peers only apply the seated pose and layers.
            if (_player.HasInputAuthority)
            {
                openMenuByKeyWhenAllowed.DoNotOpenMenu();
                cinemachineVirtualCamera.enabled = true;
                var registerCameraControl = cinemachineVirtualCamera.GetComponent<RegisterCameraControl>();
                // Roll is forced to zero. Pitch and yaw come from the applied sitting camera, or
                // from the fixed 20, 180 pose if none was applied.
                cinemachineVirtualCamera.transform.localRotation = Quaternion.Euler(registerCameraControl.GetEulerAnglesAtActivityStart().x,
                    registerCameraControl.GetEulerAnglesAtActivityStart().y, 0);
                registerCameraControl.BeingUsedByPlayer(_player);

                // Which tutorial is shown depends on whether the change screen's canvas is active
                // in the hierarchy.
                if (changeScreen.GetComponentInChildren<Canvas>(true).gameObject.activeInHierarchy)
                {
                    _tutorialDialog.ShowTutorial(TutorialId.CashRegister);
                }
                else
                {
                    _tutorialDialog.ShowTutorial(TutorialId.CashRegisterNoCash);
                }
            }
        }

        public bool IsBeingDoneByPlayer(Player other)
        {
            return _player == other;
        }

        protected override void OnUpdate()
        {
            // While a worker runs the register, the player branch below is skipped entirely.
            if (_workerInStore)
            {
                CashRegisterActivityForWorker.OnUpdate(cashRegisterInStore, _workerInStore, ref _timeOfLastWorkerAction, ref _timeOfScanPhaseStarted, ref _previousRegisterState);
                return;
            }
            
            if (!_player || !_player.HasInputAuthority)
            {
                return;
            }
            
            if (_interactionBlocker.AreFirstPersonControlsBlocked())
            {
                return;
            }

            // Once leaving has started, no further register input is read.
            if (_moveBackwards)
            {
                return;
            }
            
            // The exit request goes out as an RPC, but the rest of this frame still handles the
            // current state.
            if (_inputService.GetButtonDown(RewiredConsts.Action.A_StopActivity))
            {
                _player.GetComponent<PlayerRegisterRPC>().RPC_Exit(GetComponent<MultiplayerInteractionTarget>());
            }

            RaycastHit hit = default;

            // Each state shows its on-screen hints, then casts a ray 3 units from the camera
            // against that state's layer. The aimed object is outlined in every frame it is hit,
            // and the matching button sends the RPC.
            switch (cashRegisterInStore.RegisterState)
            {
                case RegisterState.Scan:
                    _onScreenControls.ShowForScanAtRegister();
                    if (_raycaster.ShootFromCameraForward(ref hit, 3, LayerMask.GetMask("Article")))
                    {
                        ArticleInStore articleInStore = hit.collider.GetComponentInParent<ArticleInStore>();
                        articleInStore.ActivateOutlineForThisFrame();
                        if (_inputService.GetButtonDown(RewiredConsts.Action.A_InteractPrimary))
                        {
                            _player.GetComponent<PlayerRegisterRPC>().RPC_Scan(articleInStore, cashRegisterInStore);
                        }
                    }

                    break;

                case RegisterState.TakePayment:
                    _onScreenControls.ShowForTakePaymentAtRegister();
                    if (_raycaster.ShootFromCameraForward(ref hit, 3, LayerMask.GetMask("Payment Card or Money")))
                    {
                        var paymentCardOrMoney = hit.collider.GetComponentInParent<PaymentCardOrMoney>();
                        paymentCardOrMoney.ActivateOutlineForThisFrame();
                        if (_inputService.GetButtonDown(RewiredConsts.Action.A_InteractSecondary))
                        {
                            _player.GetComponent<PlayerRegisterRPC>().RPC_TakePaymentCardOrMoney(paymentCardOrMoney.paymentType, cashRegisterInStore);
                        }
                    }

                    break;

                case RegisterState.NeedToPutCardIntoCardReader:
                    _onScreenControls.ShowForPutCardIntoCardReaderAtRegister();
                    if (_raycaster.ShootFromCameraForward(ref hit, 3f, LayerMask.GetMask("Card Reader")))
                    {
                        // The reader is found through the register that was hit. Only this
                        // activity's own reader reacts, so aiming at another register's reader
                        // does nothing.
                        var hitCardReader = hit.collider.GetComponentInParent<CashRegisterInStore>().GetComponentInChildren<CardReader>();
                        if (cardReader == hitCardReader)
                        {
                            cardReader.ActivateOutlineForThisFrame();
                            if (_inputService.GetButtonDown(RewiredConsts.Action.A_InteractAuxiliary))
                            {
                                _player.GetComponent<PlayerRegisterRPC>().RPC_PutCardIntoCardReader(cashRegisterInStore);
                            }
                        }
                    }

                    break;

                case RegisterState.InsertTotalIntoCardReader:
                    _onScreenControls.ShowForEnterValueIntoCardReaderAtRegister();
                    // Entry into the card reader is started once. While it is running, the update
                    // returns here every frame.
                    if (cardReader.IsInsertingTotalIntoCardReader())
                    {
                        return;
                    }

                    cardReader.StartInsertingTotalIntoCardReader();
                    break;

                case RegisterState.GiveChange:

                    _onScreenControls.ShowForGiveChange();
                    if (_raycaster.ShootFromCameraForward(ref hit, 3f, LayerMask.GetMask("Change")))
                    {
                        var changeInStore = hit.collider.GetComponentInParent<ChangeInStore>();
                        changeInStore.ActivateOutlineForThisFrame();
                        
                        // If add and subtract are pressed in the same frame, add wins. Subtract
                        // sends the same denomination negated.
                        if (_inputService.GetButtonDown(RewiredConsts.Action.A_ChangeAdd))
                        {
                            PlayGiveChangeSound(changeInStore);
                            _player.GetComponent<PlayerRegisterRPC>().RPC_ModifyChange(changeScreen, changeInStore.GetCents());
                        }
                        else if (_inputService.GetButtonDown(RewiredConsts.Action.A_ChangeSubtract))
                        {
                            PlayGiveChangeSound(changeInStore);
                            _player.GetComponent<PlayerRegisterRPC>().RPC_ModifyChange(changeScreen, -changeInStore.GetCents());
                        }
                    }
                    else if (_raycaster.ShootFromCameraForward(ref hit, 3f, LayerMask.GetMask("Change Submit Button")))
                    {
                        hit.collider.GetComponentInParent<ChangeSubmitButtonInStore>().ActivateOutlineForThisFrame();
                        // Submitting only goes through when the counted change equals
                        // ChangeScreen's target. Achievements are checked locally before the RPC
                        // is sent.
                        if (_inputService.GetButtonDown(RewiredConsts.Action.A_ChangeSubmit) && changeScreen.HasCorrectChange())
                        {
                            cashRegisterInStore.CheckForAchievements();
                            _player.GetComponent<PlayerRegisterRPC>().RPC_SubmitChange(cashRegisterInStore, changeScreen);
                        }
                    }

                    // Fallback
                    {
                        // The fallback binding submits without aiming at the button, under the
                        // same correct-change condition, and it is checked even when a raycast
                        // branch above already ran.
                        if (_inputService.GetButtonDown(RewiredConsts.Action.A_ChangeSubmitFallback) && changeScreen.HasCorrectChange())
                        {
                            cashRegisterInStore.CheckForAchievements();
                            _player.GetComponent<PlayerRegisterRPC>().RPC_SubmitChange(cashRegisterInStore, changeScreen);
                        }
                    }
                    break;

                case RegisterState.Idle:
                    _onScreenControls.ShowForIdleAtRegister();
                    break;
            }
        }

        private void PlayGiveChangeSound(ChangeInStore changeInStore)
        {
            if (changeInStore.GetIsCoin())
            {
                SoundAccess.GetInstance().PlayOneShot2D("/SFX/Shop/Cash Register/Coin Pickup", true);
            }
            else
            {
                SoundAccess.GetInstance().PlayOneShot2D("/SFX/Shop/Cash Register/Bill Pickup", true);
            }
        }

        /// <summary>
        /// Runs wherever this activity holds a player reference, and stops pulling once leaving has
        /// started.
        /// </summary>
        public override void FixedUpdateNetwork()
        {
            if (!_player)
            {
                return;
            }
            
            if (_moveBackwards)
            {
                return;
            }
            
            // Speed grows with the distance to the seat, so the player slows as they arrive.
            // Example: 0.4 units away with movementSpeed 5 gives a velocity of 2.
            var vector = (playerPositionTransform.position - _player.transform.position) * movementSpeed;
            _player.GetComponent<SimpleKCC>().Move(vector, 0f);
            // Every tick the view is turned to face the seat's forward direction.
            _player.GetComponent<SimpleKCC>().SetLookRotation(Quaternion.LookRotation(playerPositionTransform.forward, Vector3.up), false, false);
        }

        public void StopForPlayer(PlayerRef playerRef)
        {
            // A stop request for any player other than the one seated is ignored.
            if (_playerRef != playerRef)
            {
                return;
            }
            
            if (!_player)
            {
                return;
            }
            
            if (_player.HasInputAuthority)
            {
                _onScreenControls.Hide();
                openMenuByKeyWhenAllowed.AllowOpenMenu();
                _inputService.Lock();
                cinemachineVirtualCamera.GetComponent<RegisterCameraControl>().StopBeingUsedByPlayer();
                // StopBeingUsedByPlayer runs now, and again 0.1 seconds later together with
                // disabling the virtual camera.
                StartCoroutine(Coroutines.InvokeAction(() =>
                {
                    cinemachineVirtualCamera.GetComponent<RegisterCameraControl>().StopBeingUsedByPlayer();
                    cinemachineVirtualCamera.enabled = false;
                }, 0.1f));
                cardReader.StopActivityIfRunning();
            }

            _player.GetComponent<PlayerMovement>().enabled = true;
            _player.GetComponent<PlayerAnimation>().StopSitting();
            // This stops input and the seat pull while the coroutine below waits.
            _moveBackwards = true;
            // Calls the private coroutine overload that takes a Player, not this method.
            StartCoroutine(StopForPlayer(_player));
        }

        private IEnumerator StopForPlayer(Player player)
        {
            yield return new WaitForSeconds(0.5f);
            
            // The player may have been destroyed during the half-second wait.
            if (!player)
            {
                yield break;
            }
            
            player.GetComponent<SimpleKCC>().SetColliderLayer(LayerMask.NameToLayer("Player"));
            player.GetComponent<SimpleKCC>().SetCollisionLayerMask(LayerMask.GetMask("Default", "Ground", "Player Blocker"));

            // The reference is cleared only if no other player took the seat during the wait, so a
            // new occupant is kept.
            if (_player == player)
            {
                _player = null;
            }
        }

        public void SetPlayerPositionTransform(CashRegisterSitPosition cashRegisterSitPosition)
        {
            playerPositionTransform = cashRegisterSitPosition.transform;
        }

        public CinemachineVirtualCamera GetCinemachineVirtualCamera()
        {
            return cinemachineVirtualCamera;
        }

        public bool AllowInteraction()
        {
            return cashRegisterInStore.IsInteractionAllowed();
        }

        public void StartForWorker(WorkerInStore workerInStore)
        {
            // The handoff runs before the worker is stored, and the stored worker is what makes
            // OnUpdate take the worker branch.
            CashRegisterActivityForWorker.StartForWorker(this, workerInStore);
            _workerInStore = workerInStore;
        }

        public void StopForWorker(WorkerInStore workerInStore)
        {
            // Clearing the worker returns OnUpdate to the player branch.
            CashRegisterActivityForWorker.StopForWorker(this, workerInStore);
            _workerInStore = null;
        }
    }
}
