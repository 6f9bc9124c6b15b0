/*
 * Adds store behaviour and networked checkout state to a cash register model supplied by a mod.
 * After the furniture spawns, it subscribes to day and currency signals and attaches screens,
 * cameras, change pieces, the bag and the card reader to marker components inside the model. It
 * also adds itself to the static All list, which Despawned undoes along with the subscriptions.
 * Customers is the checkout queue, with index 0 as the customer being served, and ScannedArticles
 * holds the spawned articles. Only the state authority clears these, RegisterState and
 * CashOfCustomer. CheckForAchievements reports the current customer and scanned articles to the
 * stats tracker.
 */
using _modules._simple_fusion._scripts._player;
using _scripts._by_scene._common;
using _scripts._by_scene._common._achievements;
using _scripts._by_scene._store._common._placer;
using _scripts._by_scene._store._article;
using _scripts._by_scene._store._common;
using _scripts._by_scene._store._customer;
using _scripts._by_scene._store._delivery;
using _scripts._by_scene._store._pricing;
using _scripts._by_scene._store._time;
using _scripts._custom_settings._currency;
using Cinemachine;
using Fusion;
using Fusion.Addons.SimpleKCC;
using ModestTree;
using Produktivkeller.SimpleAudioSolution.Access;
using Produktivkeller.SimpleCodePatterns.Singleton;
using Produktivkeller.SimpleInput;
using Produktivkeller.SimpleLocalization.Unity.Components;
using Produktivkeller.SimpleLocalization.Unity.Core;
using Produktivkeller.SimpleLogging;
using Produktivkeller.SimpleUiKit.Core.Notifications;
using System;
using System.Collections.Generic;
using System.Linq;
using JaldaLor.ShopSimulatorModding.Cash_Register;
using JaldaLor.ShopSimulatorModding.Cash_Register.Article_Screen;
using JaldaLor.ShopSimulatorModding.Cash_Register.Card_Reader;
using JaldaLor.ShopSimulatorModding.Cash_Register.Change;
using JaldaLor.ShopSimulatorModding.Customer;
using JaldaLor.ShopSimulatorModding.Modular_Character;
using TMPro;
using Unity.VisualScripting;
using UnityEngine;
using Time = UnityEngine.Time;
using Zenject;

namespace _scripts._by_scene._store._cash_register
{
	/// <summary>
	/// Implements IAdaptToDifferentInputTypes so the card reader hit box can grow when a gamepad is
	/// in use.
	/// </summary>
	public class CashRegisterInStore : FurnitureInStore, IAdaptToDifferentInputTypes
	{
		/// <summary>
		/// Hides the base list and holds only spawned registers: filled in
		/// AfterSpawnFurnitureFromMod and emptied in Despawned.
		/// </summary>
		public new static List<CashRegisterInStore> All = new List<CashRegisterInStore>();
		[SerializeField]
		private TMP_FontAsset fontAssetForChange;
		[SerializeField]
		private Canvas cardReaderCanvas;
		[SerializeField]
		private Canvas articleScreenCanvas;
		[SerializeField]
		private Canvas changeScreenCanvas;
		[SerializeField]
		private Canvas changeSubmitScreenCanvas;
		/// <summary>
		/// Shown only while RegisterState is not None, and moved onto the model's BagPosition
		/// during setup.
		/// </summary>
		public BagInStore bagInStore;
		/// <summary>
		/// Repositioned onto the model's article spawn positions in CreateVisuals; also drawn as
		/// gizmos in the editor.
		/// </summary>
		public List<Transform> articleSlots;

		/// <summary>
		/// The capacity of three matches the limit checked in ReserveSlot and
		/// PositionInQueueIsAvailable; list order is queue order.
		/// </summary>
		[Networked, Capacity(3)]
		public NetworkLinkedList<CustomerInStore> Customers { get; }

		/// <summary>
		/// Holds up to forty article network objects, which are despawned when the list is cleared.
		/// </summary>
		[Networked, Capacity(40)]
		public NetworkLinkedList<ArticleInStore> ScannedArticles { get; }

		/// <summary>
		/// Any change runs OnRegisterStateChanged on render, which stamps the time and toggles the
		/// bag.
		/// </summary>
		[Networked, OnChangedRender(nameof(OnRegisterStateChanged))]
		public RegisterState RegisterState { get; set; }

		[Networked]
		public int CashOfCustomer { get; set; }

		[Inject]
		private Notifications _notifications;
		[Inject]
		private SignalBus _signalBus;
		[Inject]
		private InputService _inputService;
		private FirstCustomerPosition _firstCustomerPosition;
		/// <summary>
		/// Time.time stamps that act as cooldowns in CustomerArrivedAtFirstPosition; both start at
		/// 0, so no notification can appear before 20 seconds of play.
		/// </summary>
		private float _lastRegisterStateChange;
		private float _lastNotificationShown;
		/// <summary>
		/// Set at the end of CreateVisuals; until then ShowCorrectCurrency does nothing.
		/// </summary>
		private bool _initialized;
		private CashRegister _cashRegister;
		private CardReaderVisual _cardReaderVisual;
		/// <summary>
		/// Stays zero until OnInputTypeChanged first finds the collider, then keeps the unscaled
		/// size so repeated switches scale from it instead of compounding.
		/// </summary>
		private Vector3 _cardReaderVisualInitialBoxColliderSize;
		/// <summary>
		/// OnRegisterStateChanged is called directly because the render callback fires only on a
		/// change, so the bag would otherwise keep its prefab visibility for the initial state.
		/// </summary>
		protected override void AfterSpawnFurnitureFromMod()
		{
			_signalBus.Subscribe<DayChangedSignal>(OnDayChangedSignal);
			_signalBus.Subscribe<CurrencyChangedSignal>(OnCurrencyChangedSignal);
			CreateVisuals();
			All.Add(this);
			OnRegisterStateChanged();
		}

		private void OnCurrencyChangedSignal()
		{
			ShowCorrectCurrency();
		}

		private void OnDayChangedSignal()
		{
			ResetCompletely();
		}

		/// <summary>
		/// Runs on every day change; non-authority peers return and get the cleared state through
		/// the network. Setting the state to None hides the bag through the change callback.
		/// </summary>
		public void ResetCompletely()
		{
			if (!HasStateAuthority)
			{
				return;
			}

			CashOfCustomer = 0;
			ClearScannedArticles();
			Customers.Clear();
			RegisterState = RegisterState.None;
		}

		/// <summary>
		/// Entries that are destroyed or not spawned are skipped for despawning, but the list is
		/// still emptied completely.
		/// </summary>
		public void ClearScannedArticles()
		{
			if (!HasStateAuthority)
			{
				return;
			}

			foreach (ArticleInStore article in ScannedArticles)
			{
				if (article && article.Object)
				{
					Runner.Despawn(article.Object);
				}
			}

			ScannedArticles.Clear();
		}

		/// <summary>
		/// Shows only the change pieces whose currency matches the current one. For example, with
		/// Dollar current, "euro" pieces turn off and "dollar" pieces turn on. Any other current
		/// currency hides all of them.
		/// </summary>
		private void ShowCorrectCurrency()
		{
			if (!_initialized)
			{
				return;
			}

			CurrencyId currentCurrency = Currency.Instance.GetCurrent();
			// Inactive children are included so that pieces hidden by an earlier currency can be
			// shown again.
			ChangeCurrency[] changeCurrencies = GetComponentsInChildren<ChangeCurrency>(true);
			foreach (ChangeCurrency changeCurrency in changeCurrencies)
			{
				string changeCurrencyId = changeCurrency.GetCurrency().GetId();
				changeCurrency.gameObject.SetActive(currentCurrency == CurrencyId.Euro && changeCurrencyId == "euro" ||
				                                    currentCurrency == CurrencyId.Dollar &&
				                                    changeCurrencyId == "dollar");
			}
		}

		/// <summary>
		/// Finds marker components in the mod model and attaches the store-side colliders, screens,
		/// cameras and interaction components to them.
		/// </summary>
		private void CreateVisuals()
		{
			_cashRegister = GetComponentInChildren<CashRegister>();
			OutlineAdder.AddOutlineForMultiplayerInteractionTarget<RegisterActivity>(gameObject, Outline.Mode.OutlineVisible);
			InteractionColliderPlacer.Place<CashRegisterInteractionCollider>(_cashRegister,
				GetComponentInChildren<RegisterActivity>().GetComponent<BoxCollider>(), true);
			_firstCustomerPosition = _cashRegister.GetFirstCustomerPosition();
			CashRegisterSitPosition cashRegisterSitPosition = _cashRegister.GetComponentInChildren<CashRegisterSitPosition>();
			GetComponentInChildren<RegisterActivity>().SetPlayerPositionTransform(cashRegisterSitPosition);
			ScreenPlacer.Place<CardReaderScreen>(_cashRegister, cardReaderCanvas);
			ScreenPlacer.Place<JaldaLor.ShopSimulatorModding.Cash_Register.Article_Screen.ArticleScreen>(_cashRegister, articleScreenCanvas);
			ScreenPlacer.Place<JaldaLor.ShopSimulatorModding.Cash_Register.Change.ChangeScreen>(_cashRegister, changeScreenCanvas);
			ScreenPlacer.Place<ChangeSubmitScreen>(_cashRegister, changeSubmitScreenCanvas);
			CinemachineVirtualCamera cardReaderVirtualCamera = GetComponentInChildren<CardReader>().GetCinemachineVirtualCamera();
			CinemachineVirtualCameraPlacer.Place<CardReaderVirtualCamera>(_cashRegister, cardReaderVirtualCamera);
			CinemachineVirtualCamera sittingVirtualCamera = GetComponentInChildren<RegisterActivity>().GetCinemachineVirtualCamera();
			CinemachineVirtualCameraPlacer.Place<SittingVirtualCamera>(_cashRegister, sittingVirtualCamera);
			sittingVirtualCamera.GetComponent<RegisterCameraControl>().Apply(_cashRegister.GetComponentInChildren<SittingVirtualCamera>());
			GetComponentInChildren<ChangeScreen>().RegisterDrawer(_cashRegister.GetComponentInChildren<ChangeDrawer>());
			ArticleSpawnPositions articleSpawnPositions = _cashRegister.GetComponentInChildren<ArticleSpawnPositions>();
			if (articleSpawnPositions)
			{
				for (int i = 0; i < articleSlots.Count; i++)
				{
					// The modulo reuses spawn positions when there are more slots than positions:
					// with 5 slots and 3 positions, slots 3 and 4 take positions 0 and 1.
					int articleSpawnPositionsIndex = i % articleSpawnPositions.GetArticleSpawnPositions().Count;
					Transform articleSpawnPosition = articleSpawnPositions.GetArticleSpawnPositions()[articleSpawnPositionsIndex];
					articleSlots[i].SetPositionAndRotation(articleSpawnPosition.position, articleSpawnPosition.rotation);
				}
			}

			// Each change piece gets its layer, a ChangeInStore, the change font and an outline.
			// Its text is moved up to the piece's parent before being handed to Initialize.
			Change[] changes = _cashRegister.GetComponentsInChildren<Change>(true);
			foreach (Change change in changes)
			{
				change.gameObject.SetLayerRecursive("Change");
				ChangeInStore changeInStore = change.AddComponent<ChangeInStore>();
				TMP_Text text = change.GetComponentInChildren<TMP_Text>();
				text.font = fontAssetForChange;
				text.transform.SetParent(change.transform.parent);
				OutlineAdder.AddOutline(change.gameObject, Outline.Mode.OutlineAll);
				changeInStore.Initialize(text);
			}

			ChangeSubmitButton changeSubmitButton = _cashRegister.GetComponentInChildren<ChangeSubmitButton>();
			if (changeSubmitButton)
			{
				GameObject changeSubmitButtonGameObject = changeSubmitButton.gameObject;
				changeSubmitButtonGameObject.SetLayerRecursive("Change Submit Button");
				OutlineAdder.AddOutline(changeSubmitButtonGameObject, Outline.Mode.OutlineVisible);
				changeSubmitButtonGameObject.AddComponent<ChangeSubmitButtonInStore>().Initialize();
				// The submit button's collider is switched on here so it can be hit on the "Change
				// Submit Button" layer.
				changeSubmitButton.GetComponent<Collider>().enabled = true;
			}

			BagPosition bagPosition = _cashRegister.GetComponentInChildren<BagPosition>();
			Transform bagInStoreTransform = bagInStore.transform;
			bagInStoreTransform.position = bagPosition.transform.position;
			// Reparenting keeps the visual's world pose and ties it to the bag, so toggling the
			// bag also toggles the visual.
			_cashRegister.GetComponentInChildren<BagVisual>().transform.SetParent(bagInStoreTransform, true);

			_cardReaderVisual = _cashRegister.GetComponentInChildren<CardReaderVisual>();
			OutlineAdder.AddOutlineForCardReader(_cardReaderVisual);
			_cardReaderVisual.gameObject.layer = LayerMask.NameToLayer("Card Reader");

			// Must be set before ShowCorrectCurrency, which returns early while this is false. The
			// current input type is then applied once so the card reader starts at the right size.
			_initialized = true;
			OnInputTypeChanged(_inputService.LastUsedInputType);
			ShowCorrectCurrency();

			// Start is called by hand on each LocalizedText found among the active children.
			LocalizedText[] localizedTexts = GetComponentsInChildren<LocalizedText>();
			foreach (LocalizedText localizedText in localizedTexts)
			{
				localizedText.Start();
			}
		}

		/// <summary>
		/// Shows no notification while a player occupies the register. Otherwise it needs 20 s
		/// since the last state change and 15 s since the last notification. Example: with a state
		/// change at t=100, an arrival at t=110 is silent, while one at t=125 notifies if the last
		/// notification was at t=110 or earlier.
		/// </summary>
		public void CustomerArrivedAtFirstPosition()
		{
			float timeSinceLastRegisterStateChange = Time.time - _lastRegisterStateChange;
			float timeSinceLastNotificationShown = Time.time - _lastNotificationShown;
			if (GetComponentInChildren<RegisterActivity>().GetComponent<MultiplayerInteractionTarget>().IsOccupied())
			{
				return;
			}

			if (timeSinceLastRegisterStateChange >= 20f && timeSinceLastNotificationShown >= 15f)
			{
				_notifications.Show(
					LocalizationService.Instance.ResolveLocalizationKey("customer-at-checkout-notification.header"),
					LocalizationService.Instance.ResolveLocalizationKey("customer-at-checkout-notification.description"),
					10f);
				_lastNotificationShown = Time.time;
				SoundAccess.GetInstance().PlayOneShot("/SFX/Shop/Cash Register/Customer Arrival", transform.position, true);
			}
		}

		/// <summary>
		/// Drops the head of the queue; does nothing when the object is not spawned or the queue is
		/// empty.
		/// </summary>
		public void RemoveCurrentCustomer()
		{
			if (!Object || Customers.Count == 0)
			{
				return;
			}

			Customers.Remove(Customers.First());
		}

		/// <summary>
		/// Takes the total from the head customer's shopping bag, and returns 0 with no customer or
		/// no spawned object.
		/// </summary>
		public int GetTotalForScannedArticlesOfCurrentCustomer()
		{
			if (!Object || Customers.Count == 0)
			{
				return 0;
			}

			return Customers.First().GetTotalForScannedArticlesInShoppingBag();
		}

		/// <summary>
		/// Appends the customer to the end of the queue and returns false when the object is not
		/// spawned or three customers are already queued.
		/// </summary>
		public bool ReserveSlot(CustomerInStore customerInStore)
		{
			if (!Object)
			{
				return false;
			}

			if (Customers.Count >= 3)
			{
				SLog.Warn("Trying to add a customer to a cash register that is already full.");
				return false;
			}

			Customers.Add(customerInStore);
			return true;
		}

		public Vector3 GetPositionForFirstCustomer()
		{
			if (!_firstCustomerPosition)
			{
				return default;
			}

			return _firstCustomerPosition.transform.position;
		}

		public Transform GetTransformForFirstCustomer()
		{
			if (!_firstCustomerPosition)
			{
				return null;
			}

			return _firstCustomerPosition.transform;
		}

		/// <summary>
		/// Passes the customer's index in Customers to the model's queue layout; when the object is
		/// not spawned, it falls back to the first customer position.
		/// </summary>
		public Vector3 GetCurrentPositionInQueue(CustomerInStore customerInStore)
		{
			if (!Object)
			{
				return GetPositionForFirstCustomer();
			}

			return _cashRegister.GetPositionInQueue(Customers.IndexOf(customerInStore));
		}

		/// <summary>
		/// True only for the customer at index 0, the one being served.
		/// </summary>
		public bool IsNext(CustomerInStore customerInStore)
		{
			if (!Object)
			{
				return false;
			}

			return Customers.IndexOf(customerInStore) == 0;
		}

		public bool PositionInQueueIsAvailable()
		{
			return Customers.Count < 3;
		}

		/// <summary>
		/// Runs on render for every peer, so the bag visibility follows the networked state
		/// everywhere.
		/// </summary>
		private void OnRegisterStateChanged()
		{
			_lastRegisterStateChange = Time.time;
			bagInStore.gameObject.SetActive(RegisterState != RegisterState.None);
		}

		private void OnDrawGizmos()
		{
			foreach (Transform articleSlot in articleSlots)
			{
				Gizmos.color = new Color(0f, 1f, 0f, 0.5f);
				// Each cube is 0.3 high and centred 0.15 above its slot, so its base rests on the
				// slot.
				Gizmos.DrawCube(articleSlot.transform.position + Vector3.up * 0.3f * 0.5f,
					new Vector3(0.16f, 0.3f, 0.16f));
			}
		}

		public override void Despawned(NetworkRunner runner, bool hasState)
		{
			base.Despawned(runner, hasState);
			// TryUnsubscribe is used so that despawning without a prior subscription does not
			// fail.
			_signalBus.TryUnsubscribe<DayChangedSignal>(OnDayChangedSignal);
			_signalBus.TryUnsubscribe<CurrencyChangedSignal>(OnCurrencyChangedSignal);
			All.Remove(this);
		}

		/// <summary>
		/// Reads the current head customer and ScannedArticles, so it has to run while they still
		/// hold the checkout being completed.
		/// </summary>
		public void CheckForAchievements()
		{
			TrackElderlyForAchievement();
			TrackArticleForAchievement();
			TrackNonProfitArticleForAchievement();
			TrackCashedUpCustomerForAchievement();
			TrackProfitForAchievement();
		}

		private void TrackElderlyForAchievement()
		{
			if (Customers.IsEmpty())
			{
				return;
			}

			// A missing customer makes the null-conditional comparison false, so nothing is
			// tracked.
			if (Customers.First().GetCustomer()?.GetAge() == Age.Senior)
			{
				StatsUpdater.Instance.TrackElderly();
			}

		}

		private void TrackArticleForAchievement()
		{
			foreach (ArticleInStore article in ScannedArticles)
			{
				if (article && article.Object)
				{
					StatsUpdater.Instance.TrackSoldArticle(article.ArticleByteId.ToArticleStringId());
				}
			}
		}

		private void TrackNonProfitArticleForAchievement()
		{
			foreach (ArticleInStore article in ScannedArticles)
			{
				// Counts each scanned article whose price is marked non-profit, one tracking call
				// per article.
				if (article && article.Object && Pricing.Instance.IsNonProfit(article.ArticleByteId))
				{
					StatsUpdater.Instance.TrackNonProfitArticle();
				}
			}
		}

		private void TrackCashedUpCustomerForAchievement()
		{
			StatsUpdater.Instance.TrackCashedUpCustomer();
		}

		/// <summary>
		/// Adds CalculateProfit for each scanned article and reports the sum in a single
		/// TrackProfit call.
		/// </summary>
		private void TrackProfitForAchievement()
		{
			int totalProfit = 0;
			foreach (ArticleInStore article in ScannedArticles)
			{
				totalProfit += Pricing.Instance.CalculateProfit(article);
			}

			StatsUpdater.Instance.TrackProfit(totalProfit);
		}

		public bool ShouldUsePhysicsForArticles()
		{
			// Returns false when no model register was found.
			return _cashRegister && _cashRegister.ShouldUsePhysicsForArticles();
		}

		public bool IsAvailable()
		{
			return Object && !IsBeingEdited;
		}

		/// <summary>
		/// Doubles the card reader box collider for gamepad input and restores the recorded size
		/// for any other type; for example, an initial size of (0.1, 0.05, 0.1) becomes (0.2, 0.1,
		/// 0.2).
		/// </summary>
		public void OnInputTypeChanged(InputType inputType)
		{
			if (!_cardReaderVisual)
			{
				return;
			}

			if (!_cardReaderVisual.TryGetComponent(out BoxCollider cardReaderBoxCollider))
			{
				return;
			}

			if (_cardReaderVisualInitialBoxColliderSize == default)
			{
				_cardReaderVisualInitialBoxColliderSize = cardReaderBoxCollider.size;
			}

			float inputTypeModifier = inputType == InputType.Gamepad ? 2f : 1f;
			cardReaderBoxCollider.size = inputTypeModifier * _cardReaderVisualInitialBoxColliderSize;
		}
	}
}
