/*
 * Carries a player's actions on the store computer to the state authority as Fusion RPCs. The
 * actions are choosing categories and list entries, stepping through lists, buying goods, paying
 * invoices, taking loans, accepting click-and-collect orders, assigning worker roles, and
 * unlocking extensions and licenses. Selection RPCs only write the chosen entry into the matching
 * application or details component. Action RPCs first confirm the Money, Statistics and
 * BoxSpawnPosition singletons exist, then validate against money, the statistics snapshot and
 * persistence before they change money, statistics, persistence and shop XP. Several outcomes are
 * broadcast to every player through that player's PlayerNotificationRPC component.
 */
using System.Linq;
using Fusion;
using Produktivkeller.SimpleCodePatterns.Singleton;
using UnityEngine;
using Zenject;
using _scripts._demo;
using _scripts._save_system;
using _scripts._by_scene._store;
using _scripts._by_scene._store._article;
using _scripts._by_scene._store._computer._click_and_collect_application;
using _scripts._by_scene._store._computer._construction_application;
using _scripts._by_scene._store._computer._invoices_application;
using _scripts._by_scene._store._computer._licenses_application;
using _scripts._by_scene._store._computer._licenses_application._license_category_selection;
using _scripts._by_scene._store._computer._loan_application;
using _scripts._by_scene._store._computer._shop_application;
using _scripts._by_scene._store._computer._shop_application._shop_category_selection;
using _scripts._by_scene._store._computer._shop_application._shop_item_details;
using _scripts._by_scene._store._computer._worker_application;
using _scripts._by_scene._store._daily_price_changes;
using _scripts._by_scene._store._delivery;
using _scripts._by_scene._store._delivery._furniture_box;
using _scripts._by_scene._store._invoices;
using _scripts._by_scene._store._invoices._statistics;
using _scripts._by_scene._store._loans;
using _scripts._by_scene._store._money;
using _scripts._by_scene._store._progression;
using _scripts._by_scene._store._shop_level;
using _scripts._by_scene._store._statistics;
using _scripts._by_scene._store._time;
using _scripts._by_scene._store._worker;
using Advertisement = JaldaLor.ShopSimulatorModding.Furniture.Advertisement;
using Article = JaldaLor.ShopSimulatorModding.Article.Article;
using ExtensionProgression = JaldaLor.ShopSimulatorModding.Progression.ExtensionProgression;
using Furniture = JaldaLor.ShopSimulatorModding.Furniture.Furniture;
using IShopItem = JaldaLor.ShopSimulatorModding.Shop.IShopItem;
using License = JaldaLor.ShopSimulatorModding.License.License;
using Role = JaldaLor.ShopSimulatorModding.Worker.Role;
using ShopItemType = JaldaLor.ShopSimulatorModding.Shop.ShopItemType;
using Worker = JaldaLor.ShopSimulatorModding.Worker.Worker;

namespace _modules._simple_fusion._scripts._player
{
	/// <summary>
	/// Sits on the player object, so each player sends its own requests. The public static helpers
	/// run the same checks without an instance, so a caller can test a purchase before sending the
	/// RPC.
	/// </summary>
	public class PlayerShopRPC : NetworkBehaviour {

		/// <summary>
		/// Optional injection leaves the field null when no binding exists. Methods that use
		/// _persistence rely on it having been bound.
		/// </summary>
		[InjectOptional]
		private Persistence _persistence;
		[InjectOptional]
		private ContentProvider _contentProvider;
		[InjectOptional]
		private PlayerManager _playerManager;
		/// <summary>
		/// May still be null after normal injection; RPC_AssignRole fills it in on demand by
		/// running the store injector on this game object.
		/// </summary>
		[InjectOptional]
		private WorkerAssignment _workerAssignment;
		[InjectOptional]
		private SignalBus _signalBus;

		/// <summary>
		/// The input-authority player sends the call and the state authority runs it. InvokeLocal
		/// makes it run directly when the caller already is the target, as for the host, whose
		/// calls count as coming from the host player.
		/// </summary>
		[Rpc(RpcSources.InputAuthority, RpcTargets.StateAuthority, InvokeLocal = true, HostMode = RpcHostMode.SourceIsHostPlayer)]
		public void RPC_SelectCategory(ShopApplication shopApplication, ShopCategorySelectionEntry shopCategorySelectionEntry) {
			shopApplication.ShopCategorySelectionEntry = shopCategorySelectionEntry;
		}

		[Rpc(RpcSources.InputAuthority, RpcTargets.StateAuthority, InvokeLocal = true, HostMode = RpcHostMode.SourceIsHostPlayer)]
		public void RPC_SelectCategory(LicenseApplication licenseApplication, LicenseCategorySelectionEntry licenseCategorySelectionEntry) {
			licenseApplication.LicenseCategorySelectionEntry = licenseCategorySelectionEntry;
		}

		[Rpc(RpcSources.InputAuthority, RpcTargets.StateAuthority, InvokeLocal = true, HostMode = RpcHostMode.SourceIsHostPlayer)]
		public void RPC_SelectShopItem(ShopApplication shopApplication, ShopItem shopItem) {
			// The details panel is looked up below the application on each call, so the selection
			// lands in whichever ShopItemDetails child exists at that moment.
			shopApplication.GetComponentInChildren<ShopItemDetails>().ShopItem = shopItem;
		}

		[Rpc(RpcSources.InputAuthority, RpcTargets.StateAuthority, InvokeLocal = true, HostMode = RpcHostMode.SourceIsHostPlayer)]
		public void RPC_SelectLoanItem(LoanApplication loanApplication, LoanItem loanItem) {
			loanApplication.GetComponentInChildren<LoanItemDetails>().LoanItem = loanItem;
		}

		[Rpc(RpcSources.InputAuthority, RpcTargets.StateAuthority, InvokeLocal = true, HostMode = RpcHostMode.SourceIsHostPlayer)]
		public void RPC_SelectWorker(WorkerApplication workerApplication, WorkerItem workerItem) {
			workerApplication.GetComponentInChildren<WorkerItemDetails>().WorkerItem = workerItem;
		}

		[Rpc(RpcSources.InputAuthority, RpcTargets.StateAuthority, InvokeLocal = true, HostMode = RpcHostMode.SourceIsHostPlayer)]
		public void RPC_SelectInvoiceItem(InvoicesApplication invoicesApplication, InvoiceItem invoiceItem) {
			invoicesApplication.GetComponentInChildren<InvoiceItemDetails>().InvoiceItem = invoiceItem;
		}

		[Rpc(RpcSources.InputAuthority, RpcTargets.StateAuthority, InvokeLocal = true, HostMode = RpcHostMode.SourceIsHostPlayer)]
		public void RPC_SelectClickAndCollectItem(ClickAndCollectApplication clickAndCollectApplication, ClickAndCollectItem clickAndCollectItem) {
			clickAndCollectApplication.GetComponentInChildren<ClickAndCollectItemDetails>().ClickAndCollectItem = clickAndCollectItem;
		}

		[Rpc(RpcSources.InputAuthority, RpcTargets.StateAuthority, InvokeLocal = true, HostMode = RpcHostMode.SourceIsHostPlayer)]
		public void RPC_SelectConstructionItem(ConstructionApplication constructionApplication, ConstructionItem constructionItem) {
			constructionApplication.GetComponentInChildren<ConstructionItemDetails>().ConstructionItem = constructionItem;
		}

		[Rpc(RpcSources.InputAuthority, RpcTargets.StateAuthority, InvokeLocal = true, HostMode = RpcHostMode.SourceIsHostPlayer)]
		public void RPC_SelectLicenseItem(LicenseApplication licenseApplication, LicenseItem licenseItem) {
			licenseApplication.GetComponentInChildren<LicenseItemDetails>().LicenseItem = licenseItem;
		}

		/// <summary>
		/// Raises the order size by one, up to ten boxes, while the shop can pay for the order.
		/// </summary>
		[Rpc(RpcSources.InputAuthority, RpcTargets.StateAuthority, InvokeLocal = true, HostMode = RpcHostMode.SourceIsHostPlayer)]
		public void RPC_IncreaseAmount(ShopItemDetails shopItemDetails) {
			if (!DependenciesAreReady()) {
				return;
			}

			// The price is taken for the current Amount, not the increased one. For example, with
			// Amount 3 at 500 per box, 1500 must be affordable for the step to 4 to go through.
			int totalPrice = CalculateTotalPrice(shopItemDetails);
			if (!Money.Instance.HasEnoughMoney(totalPrice)) {
				return;
			}

			// Ten is the upper bound on boxes per order; requests at or above it are ignored.
			if (shopItemDetails.Amount >= 10) {
				return;
			}

			shopItemDetails.Amount += 1;
		}

		[Rpc(RpcSources.InputAuthority, RpcTargets.StateAuthority, InvokeLocal = true, HostMode = RpcHostMode.SourceIsHostPlayer)]
		public void RPC_DecreaseAmount(ShopItemDetails shopItemDetails) {
			// Keeps at least one box in the order, so the Amount never drops to zero or below.
			if (shopItemDetails.Amount <= 1) {
				return;
			}

			shopItemDetails.Amount -= 1;
		}

		/// <summary>
		/// Flips automatic restocking for an article once enough units of it have been sold.
		/// </summary>
		[Rpc(RpcSources.InputAuthority, RpcTargets.StateAuthority, InvokeLocal = true, HostMode = RpcHostMode.SourceIsHostPlayer)]
		public void RPC_ToggleAutomaticRestocking(ShopItemDetails shopItemDetails) {
			if (!DependenciesAreReady()) {
				return;
			}

			IShopItem shopItem = shopItemDetails.ShopItem.GetShopItem();
			// Only articles can restock automatically. The type check also protects the Article
			// cast inside GetMissingSalesCountForAutomaticRestocking.
			if (shopItem.GetShopItemType() != ShopItemType.Article) {
				return;
			}

			if (GetMissingSalesCountForAutomaticRestocking(shopItem) > 0) {
				return;
			}

			// The new state is read back from persistence rather than negated locally, so the
			// details flag always matches what was stored.
			_persistence.ToggleAutomaticRestocking(shopItem.GetId());
			bool isEnabled = _persistence.IsAutomaticRestockingEnabled(shopItem.GetId());
			shopItemDetails.AutomaticRestocking = isEnabled;
		}

		/// <summary>
		/// Returns how many more sales are needed before automatic restocking unlocks. For example,
		/// with 50 required: 30 sold gives 20, 70 sold gives 0 through the clamp, and an article
		/// never sold gives the full 50.
		/// </summary>
		public static int GetMissingSalesCountForAutomaticRestocking(IShopItem shopItem) {
			NetworkDictionary<byte, int> soldArticles = Statistics.Instance.GetCompleteStatisticsSnapshot().SoldArticles;
			byte articleId = shopItem.GetId().ToArticleByteId();
			// The cast assumes the item is an Article; a furniture item would throw here.
			int requiredSoldCount = ((Article)shopItem).GetSoldCountForAutomaticRestocking();

			if (!soldArticles.ContainsKey(articleId)) {
				return requiredSoldCount;
			}

			return Mathf.Clamp(requiredSoldCount - soldArticles[articleId], 0, int.MaxValue);
		}

		/// <summary>
		/// Decides whether the current order can be bought. Money must cover Amount times the day's
		/// box price. Advertisement furniture is also limited to fewer than two copies counted
		/// across the shop, unopened boxes in the store and queued deliveries.
		/// </summary>
		public static bool CanBuy(ShopItemDetails shopItemDetails) {
			if (!DependenciesAreReady()) {
				return false;
			}

			int totalPrice = CalculateTotalPrice(shopItemDetails);
			if (!Money.Instance.HasEnoughMoney(totalPrice)) {
				return false;
			}

			IShopItem shopItem = shopItemDetails.ShopItem.GetShopItem();
			// Anything that is not furniture carrying an Advertisement component passes once money
			// is enough.
			if (!(shopItem is Furniture furniture) || !furniture.TryGetComponent(out Advertisement _)) {
				return true;
			}

			// The box && box.Object filter skips destroyed boxes and boxes without a network
			// object, so they are not counted.
			int boxesInStore = FindObjectsOfType<FurnitureBoxInStore>()
				.Count(box => box && box.Object && box.FurnitureId.Value == furniture.GetId());
			// The TryGet result is ignored and the out value is used as the count for this
			// furniture id.
			Statistics.Instance.GetCompleteStatisticsSnapshot().FurnitureInShop.TryGet(furniture.GetId().ToFurnitureByteId(), out int furnitureInShop);
			int furnitureInQueue = BoxSpawnPosition.Instance.GetFurnitureInQueueCount(furniture.GetId());

			// For example, one sign already placed plus one in the delivery queue gives 2, so the
			// purchase is refused. With only one of them it is allowed.
			return furnitureInShop + boxesInStore + furnitureInQueue < 2;
		}

		[Rpc(RpcSources.InputAuthority, RpcTargets.StateAuthority, InvokeLocal = true, HostMode = RpcHostMode.SourceIsHostPlayer)]
		public void RPC_Buy(ShopItemDetails shopItemDetails) {
			if (!CanBuy(shopItemDetails)) {
				return;
			}

			// The price is recomputed after CanBuy on the same Amount, so the amount charged is
			// the amount that was validated.
			int totalPrice = CalculateTotalPrice(shopItemDetails);
			Money.Instance.SpendMoney(totalPrice);

			if (shopItemDetails.ShopItem.GetShopItem().GetShopItemType() == ShopItemType.Article) {
				// Article costs are tracked together with the box count, furniture costs as a sum
				// only.
				Statistics.Instance.TrackArticleCosts(totalPrice, shopItemDetails.Amount);
			} else {
				Statistics.Instance.TrackFurnitureCosts(totalPrice);
			}

			string shopItemId = shopItemDetails.ShopItem.GetShopItem().GetId();
			// Each unit is ordered separately. Amount 4 queues four article or furniture
			// deliveries at BoxSpawnPosition.
			for (int i = 0; i < shopItemDetails.Amount; i++) {
				if (shopItemDetails.ShopItem.GetShopItem().GetShopItemType() == ShopItemType.Article) {
					BoxSpawnPosition.Instance.OrderNewArticles(shopItemId);
				} else {
					BoxSpawnPosition.Instance.OrderNewFurniture(shopItemId);
				}
			}

			_persistence.TrackAlreadySeenShopItem(shopItemId);
			// The signal is fired after the seen item is persisted, so listeners read the updated
			// set.
			_signalBus.Fire(new AlreadySeenShopItemsChangedSignal());
			// For example, an order of 4 boxes earns 20 XP.
			ShopLevel.Instance.EarnXp(shopItemDetails.Amount * 5);
		}

		[Rpc(RpcSources.InputAuthority, RpcTargets.StateAuthority, InvokeLocal = true, HostMode = RpcHostMode.SourceIsHostPlayer)]
		public void RPC_PayInvoice(InvoiceData invoiceData) {
			if (!DependenciesAreReady()) {
				return;
			}

			int amountDue = invoiceData.AmountDue;
			if (!Money.Instance.HasEnoughMoney(amountDue)) {
				return;
			}

			Money.Instance.SpendMoney(amountDue);
			Statistics.Instance.TrackInvoicedCosts(amountDue);
			ShopLevel.Instance.EarnXp(invoiceData.DayOfInvoice * 5);
			// The invoice is removed by its GUID string. The same string is sent to every player
			// so each one can drop it from its own view.
			DailyInvoices.Instance.RemovePaidInvoice(invoiceData.InvoiceGuid.ToString());

			foreach (Player player in _playerManager.GetAllPlayers()) {
				player.GetComponent<PlayerNotificationRPC>().RPC_InformAboutPayedInvoice(invoiceData.InvoiceGuid.ToString());
			}
		}

		[Rpc(RpcSources.InputAuthority, RpcTargets.StateAuthority, InvokeLocal = true, HostMode = RpcHostMode.SourceIsHostPlayer)]
		public void RPC_TakeLoan(LoanItem loanItem) {
			if (!DependenciesAreReady()) {
				return;
			}

			if (!loanItem || !loanItem.Object || !loanItem.LoanData.IsAvailable()) {
				return;
			}

			// Guards against duplicates. A persisted active loan with the same id that is marked
			// as taken blocks a second payout.
			if (_persistence.GetActiveLoans().Any(activeLoan =>
				    activeLoan.serializableLoanData.loanHasBeenTaken &&
				    activeLoan.serializableLoanData.loanId == loanItem.LoanData.LoanId.Value)) {
				return;
			}

			// The taken flag is set before the money and the ActiveLoans entry, so the loan data
			// already reads as taken when it is registered.
			loanItem.LoanData.LoanHasBeenTaken = true;
			Money.Instance.EarnMoney(loanItem.LoanData.AmountInCents);
			// XP grows with the loan's required level. For example, level 2 gives (2 + 3) × 3 = 15
			// XP.
			ShopLevel.Instance.EarnXp((loanItem.LoanData.RequiredShopLevel + 3) * 3);
			ActiveLoans.Instance.AddActiveLoan(loanItem.LoanData);

			foreach (Player player in _playerManager.GetAllPlayers()) {
				player.GetComponent<PlayerNotificationRPC>().RPC_ShowNotification_LoanWasTaken(loanItem);
			}
		}

		[Rpc(RpcSources.InputAuthority, RpcTargets.StateAuthority, InvokeLocal = true, HostMode = RpcHostMode.SourceIsHostPlayer)]
		public void RPC_Accept(ClickAndCollectItemDetails clickAndCollectItemDetails) {
			if (!DependenciesAreReady()) {
				return;
			}

			if (Demo.IsDemo) {
				return;
			}

			if (clickAndCollectItemDetails.ClickAndCollectItem.Accepted) {
				return;
			}

			// The crate is created before Accepted is set. The Accepted check above stops a
			// repeated request from spawning a second crate.
			BoxSpawnPosition.Instance.CreateCrateForClickAndCollect(clickAndCollectItemDetails.ClickAndCollectItem);
			clickAndCollectItemDetails.ClickAndCollectItem.Accepted = true;
		}

		[Rpc(RpcSources.InputAuthority, RpcTargets.StateAuthority, InvokeLocal = true, HostMode = RpcHostMode.SourceIsHostPlayer)]
		public void RPC_AssignRole(WorkerItemDetails workerItemDetails, Role role) {
			if (!DependenciesAreReady()) {
				return;
			}

			if (!SingletonMonoBehaviour<StoreInjector>.Instance) {
				return;
			}

			// Late injection. If optional injection left _workerAssignment empty, the store
			// injector is run on this object so the following calls have it.
			if (!_workerAssignment) {
				SingletonMonoBehaviour<StoreInjector>.Instance.Inject(gameObject);
			}

			if (role == Role.Owner) {
				return;
			}

			// The shop level requirement applies to firing as well as hiring.
			if (!CanHire(workerItemDetails.WorkerItem.GetWorker())) {
				return;
			}

			// Role capacity is checked only for real roles; a None request skips it.
			if (role != Role.None && !_workerAssignment.CanHireRole(role)) {
				return;
			}

			if (role == Role.None) {
				// Every player is notified before the worker assignment changes.
				foreach (Player player in _playerManager.GetAllPlayers()) {
					player.GetComponent<PlayerNotificationRPC>().RPC_ShowNotification_FireWorker(workerItemDetails.WorkerItem);
				}

				_workerAssignment.Fire(workerItemDetails.WorkerItem.GetWorker());
			} else {
				foreach (Player player in _playerManager.GetAllPlayers()) {
					player.GetComponent<PlayerNotificationRPC>().RPC_ShowNotification_HireWorker(workerItemDetails.WorkerItem, role);
				}

				_workerAssignment.Hire(workerItemDetails.WorkerItem.GetWorker());
			}

			// The item's role is written last, only after a hire or fire has gone through.
			workerItemDetails.WorkerItem.Role = role;
		}

		/// <summary>
		/// The shop level is taken as level-ups plus one. With no level-ups the shop is level 1, so
		/// a worker requiring level 3 needs two level-ups.
		/// </summary>
		private bool CanHire(Worker worker) {
			return Statistics.Instance.GetCompleteStatisticsSnapshot().ShopLevelUps + 1 >= worker.GetRequiredShopLevel();
		}

		[Rpc(RpcSources.InputAuthority, RpcTargets.StateAuthority, InvokeLocal = true, HostMode = RpcHostMode.SourceIsHostPlayer)]
		public void RPC_Unlock(ConstructionItemDetails constructionItemDetails) {
			if (!DependenciesAreReady()) {
				return;
			}

			int cents = constructionItemDetails.ConstructionItem.GetExtensionProgression().GetCents();
			if (!Money.Instance.HasEnoughMoney(cents)) {
				return;
			}

			// Every prerequisite extension must be unlocked in persistence; a single missing one
			// blocks the purchase.
			if (constructionItemDetails.ConstructionItem.ExtensionProgressionInStore.GetExtensionProgression()
			    .GetRequiredExtensionProgressions()
			    .Any(requiredExtensionProgression => !_persistence.HasUnlocked(requiredExtensionProgression))) {
				return;
			}

			Money.Instance.SpendMoney(cents);
			Statistics.Instance.TrackExtensionCosts(cents);

			ExtensionProgression extensionProgression = constructionItemDetails.ConstructionItem.ExtensionProgressionInStore.GetExtensionProgression();
			Statistics.Instance.TrackExtensionProgressionId(extensionProgression.GetId());
			_persistence.Unlock(extensionProgression);
			UpdateCompletionRateIfPossible();
			_persistence.UpdateCompletionRate(DetermineCompletionRate());
			// The extension's daily rent and power cost are registered with invoice statistics, so
			// later invoices include them.
			InvoiceStatistics.Instance.TrackExtensionCosts(extensionProgression.GetId(), extensionProgression.GetRentPerDay(), extensionProgression.GetPowerCostPerDay());

			constructionItemDetails.ConstructionItem.ExtensionProgressionInStore.Unlock();
			// The shop list entry is despawned over the network and the selection is cleared, so
			// the details panel no longer refers to the despawned item.
			Runner.Despawn(constructionItemDetails.ConstructionItem.Object);
			constructionItemDetails.ConstructionItem = null;

			ShopLevel.Instance.EarnXp(100);
		}

		/// <summary>
		/// Stores the completion rate clamped to between 0 and 1. A negative result marks missing
		/// dependencies and leaves the stored value unchanged.
		/// </summary>
		private void UpdateCompletionRateIfPossible() {
			float completionRate = DetermineCompletionRate();
			if (completionRate < 0f) {
				return;
			}

			completionRate = Mathf.Clamp01(completionRate);
			_persistence.UpdateCompletionRate(completionRate);
		}

		/// <summary>
		/// Computes the share of all extensions and licenses that are unlocked, or -1 when the
		/// sources for the count are missing.
		/// </summary>
		private float DetermineCompletionRate() {
			if (!ExtensionProgressionInStore.ExtensionProgressions || !_contentProvider || _persistence == null) {
				return -1f;
			}

			// For example, 10 extensions plus 30 licenses give a total of 40. With 5 and 15
			// unlocked, the rate is 20 / 40 = 0.5.
			int total = ExtensionProgressionInStore.ExtensionProgressions.GetAll().Count + _contentProvider.GetAllLicenses().Count;
			return (float)(_persistence.UnlockedLicenseCount() + _persistence.UnlockedExtensionProgressionsCount()) / total;
		}

		[Rpc(RpcSources.InputAuthority, RpcTargets.StateAuthority, InvokeLocal = true, HostMode = RpcHostMode.SourceIsHostPlayer)]
		public void RPC_Unlock(LicenseApplication licenseApplication, LicenseItemDetails licenseItemDetails) {
			if (!DependenciesAreReady()) {
				return;
			}

			License license = licenseItemDetails.GetLicense();
			int price = license.GetPrice();

			if (!CanBuyLicense(license)) {
				return;
			}

			// The notification goes out before the money is spent; both happen only after
			// CanBuyLicense has passed.
			foreach (Player player in _playerManager.GetAllPlayers()) {
				player.GetComponent<PlayerNotificationRPC>().RPC_ShowNotification_LicenseUnlocked(license.GetId());
			}

			Money.Instance.SpendMoney(price);
			Statistics.Instance.TrackLicenseCosts(price);
			Statistics.Instance.TrackLicenseId(license.GetId());
			_persistence.Unlock(license);
			_persistence.UpdateCompletionRate(DetermineCompletionRate());

			// The application's list of unlocked ids holds at most 40 entries; unlocks beyond that
			// are persisted but not added to the list.
			if (licenseApplication.UnlockedLicenseIds.Count < 40) {
				licenseApplication.UnlockedLicenseIds.Add(license.GetId());
			}

			Runner.Despawn(licenseItemDetails.LicenseItem.Object);
			licenseItemDetails.LicenseItem = null;

			ShopLevel.Instance.EarnXp(100);
		}

		/// <summary>
		/// Checks every license requirement against the current statistics snapshot, day and money.
		/// All conditions are evaluated and combined at the end, so one failure is enough to
		/// refuse.
		/// </summary>
		public static bool CanBuyLicense(License license) {
			StatisticsSnapshot snapshot = Statistics.Instance.GetCompleteStatisticsSnapshot();

			bool hasEnoughMoney = Money.Instance.HasEnoughMoney(license.GetPrice());
			// Same level rule as CanHire: level-ups plus one must reach the license's required
			// level.
			bool hasRequiredShopLevel = snapshot.ShopLevelUps + 1 >= license.GetRequiredShopLevel();
			bool hasReachedMinimumDay = Day.Instance.DayValue >= license.GetRequiredMinimumDay();
			bool hasServedCustomers = snapshot.Customers >= license.GetRequiredServedCustomers();
			bool hasIncome = snapshot.Income >= license.GetRequiredIncome();
			bool hasCardPayments = snapshot.CardPayments >= license.GetRequiredCardPayments();
			bool hasCashPayments = snapshot.CashPayments >= license.GetRequiredCashPayments();
			bool hasGivenChange = snapshot.ChangeGiven >= license.GetRequiredChangeGiven();
			bool hasAdvertisementEarnings = snapshot.AdvertisementEarnings >= license.GetRequiredAdvertisementEarnings();
			bool hasScannedArticles = snapshot.ScannedArticles >= license.GetRequiredScannedArticles();

			bool hasRequiredFurniture = true;
			// A furniture id missing from the snapshot counts as zero. For example, a requirement
			// of 2 fails both when the id is absent and when only 1 is in the shop.
			foreach ((string furnitureId, int requiredCount) in license.GetRequiredFurniture()) {
				if (!snapshot.FurnitureInShop.TryGet(furnitureId.ToFurnitureByteId(), out int count) || count < requiredCount) {
					hasRequiredFurniture = false;
				}
			}

			bool hasRequiredSoldArticles = true;
			// Sold articles follow the same rule: an article id that is missing, or sold fewer
			// times than required, fails the license.
			foreach ((string articleId, int requiredCount) in license.GetRequiredSoldArticles()) {
				if (!snapshot.SoldArticles.TryGet(articleId.ToArticleByteId(), out int count) || count < requiredCount) {
					hasRequiredSoldArticles = false;
				}
			}

			return hasEnoughMoney && hasRequiredShopLevel && hasReachedMinimumDay && hasServedCustomers && hasIncome &&
			       hasCardPayments && hasCashPayments && hasGivenChange && hasAdvertisementEarnings && hasScannedArticles &&
			       hasRequiredFurniture && hasRequiredSoldArticles;
		}

		/// <summary>
		/// Unity's bool conversion treats destroyed singletons as absent, so the action RPCs stop
		/// quietly during scene changes instead of touching dead objects.
		/// </summary>
		private static bool DependenciesAreReady() {
			return Money.Instance && Statistics.Instance && BoxSpawnPosition.Instance;
		}

		/// <summary>
		/// The order price is the box count times today's price per box from DailyPriceChanges. For
		/// example, 3 boxes at 250 give 750.
		/// </summary>
		public static int CalculateTotalPrice(ShopItemDetails shopItemDetails) {
			return shopItemDetails.Amount * DailyPriceChanges.Instance.GetPricePerBox(shopItemDetails.ShopItem.GetShopItem());
		}

		[Rpc(RpcSources.InputAuthority, RpcTargets.StateAuthority, InvokeLocal = true, HostMode = RpcHostMode.SourceIsHostPlayer)]
		public void RPC_SelectPrevious(ContainerForShopItems containerForShopItems, ShopItemDetails shopItemDetails) {
			ShopItem selectedShopItem = shopItemDetails.ShopItem;
			if (selectedShopItem == null) {
				shopItemDetails.ShopItem = containerForShopItems.GetFirstElement<ShopItem>();
				return;
			}

			shopItemDetails.ShopItem = containerForShopItems.GetPreviousElement<ShopItem>(selectedShopItem);
		}

		[Rpc(RpcSources.InputAuthority, RpcTargets.StateAuthority, InvokeLocal = true, HostMode = RpcHostMode.SourceIsHostPlayer)]
		public void RPC_SelectNext(ContainerForShopItems containerForShopItems, ShopItemDetails shopItemDetails) {
			ShopItem selectedShopItem = shopItemDetails.ShopItem;
			if (selectedShopItem == null) {
				shopItemDetails.ShopItem = containerForShopItems.GetFirstElement<ShopItem>();
				return;
			}

			shopItemDetails.ShopItem = containerForShopItems.GetNextElement<ShopItem>(selectedShopItem);
		}

		[Rpc(RpcSources.InputAuthority, RpcTargets.StateAuthority, InvokeLocal = true, HostMode = RpcHostMode.SourceIsHostPlayer)]
		public void RPC_SelectPreviousCategory(ShopCategorySelection shopCategorySelection, ShopApplication shopApplication) {
			ShopCategorySelectionEntry selectedEntry = shopApplication.ShopCategorySelectionEntry;
			if (selectedEntry == null) {
				shopApplication.ShopCategorySelectionEntry = shopCategorySelection.GetFirstElement();
				return;
			}

			shopApplication.ShopCategorySelectionEntry = shopCategorySelection.GetPreviousElement(selectedEntry);
		}

		[Rpc(RpcSources.InputAuthority, RpcTargets.StateAuthority, InvokeLocal = true, HostMode = RpcHostMode.SourceIsHostPlayer)]
		public void RPC_SelectNextCategory(ShopCategorySelection shopCategorySelection, ShopApplication shopApplication) {
			ShopCategorySelectionEntry selectedEntry = shopApplication.ShopCategorySelectionEntry;
			if (selectedEntry == null) {
				shopApplication.ShopCategorySelectionEntry = shopCategorySelection.GetFirstElement();
				return;
			}

			shopApplication.ShopCategorySelectionEntry = shopCategorySelection.GetNextElement(selectedEntry);
		}

		[Rpc(RpcSources.InputAuthority, RpcTargets.StateAuthority, InvokeLocal = true, HostMode = RpcHostMode.SourceIsHostPlayer)]
		public void RPC_SelectPreviousCategory(LicenseCategorySelection licenseCategorySelection, LicenseApplication licenseApplication) {
			LicenseCategorySelectionEntry selectedEntry = licenseApplication.LicenseCategorySelectionEntry;
			if (selectedEntry == null) {
				licenseApplication.LicenseCategorySelectionEntry = licenseCategorySelection.GetFirstElement();
				return;
			}

			licenseApplication.LicenseCategorySelectionEntry = licenseCategorySelection.GetPreviousElement(selectedEntry);
		}

		[Rpc(RpcSources.InputAuthority, RpcTargets.StateAuthority, InvokeLocal = true, HostMode = RpcHostMode.SourceIsHostPlayer)]
		public void RPC_SelectNextCategory(LicenseCategorySelection licenseCategorySelection, LicenseApplication licenseApplication) {
			LicenseCategorySelectionEntry selectedEntry = licenseApplication.LicenseCategorySelectionEntry;
			if (selectedEntry == null) {
				licenseApplication.LicenseCategorySelectionEntry = licenseCategorySelection.GetFirstElement();
				return;
			}

			licenseApplication.LicenseCategorySelectionEntry = licenseCategorySelection.GetNextElement(selectedEntry);
		}

		[Rpc(RpcSources.InputAuthority, RpcTargets.StateAuthority, InvokeLocal = true, HostMode = RpcHostMode.SourceIsHostPlayer)]
		public void RPC_SelectPrevious(ContainerForInvoiceItems containerForInvoiceItems, InvoiceItemDetails invoiceItemDetails) {
			InvoiceItem selectedInvoiceItem = invoiceItemDetails.InvoiceItem;
			if (selectedInvoiceItem == null) {
				invoiceItemDetails.InvoiceItem = containerForInvoiceItems.GetFirstElement<InvoiceItem>();
				return;
			}

			invoiceItemDetails.InvoiceItem = containerForInvoiceItems.GetPreviousElement<InvoiceItem>(selectedInvoiceItem);
		}

		[Rpc(RpcSources.InputAuthority, RpcTargets.StateAuthority, InvokeLocal = true, HostMode = RpcHostMode.SourceIsHostPlayer)]
		public void RPC_SelectNext(ContainerForInvoiceItems containerForInvoiceItems, InvoiceItemDetails invoiceItemDetails) {
			InvoiceItem selectedInvoiceItem = invoiceItemDetails.InvoiceItem;
			if (selectedInvoiceItem == null) {
				invoiceItemDetails.InvoiceItem = containerForInvoiceItems.GetFirstElement<InvoiceItem>();
				return;
			}

			invoiceItemDetails.InvoiceItem = containerForInvoiceItems.GetNextElement<InvoiceItem>(selectedInvoiceItem);
		}

		[Rpc(RpcSources.InputAuthority, RpcTargets.StateAuthority, InvokeLocal = true, HostMode = RpcHostMode.SourceIsHostPlayer)]
		public void RPC_SelectPrevious(ContainerForLoanItems containerForLoanItems, LoanItemDetails loanItemDetails) {
			LoanItem selectedLoanItem = loanItemDetails.LoanItem;
			if (selectedLoanItem == null) {
				loanItemDetails.LoanItem = containerForLoanItems.GetFirstElement<LoanItem>();
				return;
			}

			loanItemDetails.LoanItem = containerForLoanItems.GetPreviousElement<LoanItem>(selectedLoanItem);
		}

		[Rpc(RpcSources.InputAuthority, RpcTargets.StateAuthority, InvokeLocal = true, HostMode = RpcHostMode.SourceIsHostPlayer)]
		public void RPC_SelectNext(ContainerForLoanItems containerForLoanItems, LoanItemDetails loanItemDetails) {
			LoanItem selectedLoanItem = loanItemDetails.LoanItem;
			if (selectedLoanItem == null) {
				loanItemDetails.LoanItem = containerForLoanItems.GetFirstElement<LoanItem>();
				return;
			}

			loanItemDetails.LoanItem = containerForLoanItems.GetNextElement<LoanItem>(selectedLoanItem);
		}

		[Rpc(RpcSources.InputAuthority, RpcTargets.StateAuthority, InvokeLocal = true, HostMode = RpcHostMode.SourceIsHostPlayer)]
		public void RPC_SelectPrevious(ContainerForConstructionItems containerForConstructionItems, ConstructionItemDetails constructionItemDetails) {
			ConstructionItem selectedConstructionItem = constructionItemDetails.ConstructionItem;
			if (selectedConstructionItem == null) {
				constructionItemDetails.ConstructionItem = containerForConstructionItems.GetFirstElement<ConstructionItem>();
				return;
			}

			constructionItemDetails.ConstructionItem = containerForConstructionItems.GetPreviousElement<ConstructionItem>(selectedConstructionItem);
		}

		[Rpc(RpcSources.InputAuthority, RpcTargets.StateAuthority, InvokeLocal = true, HostMode = RpcHostMode.SourceIsHostPlayer)]
		public void RPC_SelectNext(ContainerForConstructionItems containerForConstructionItems, ConstructionItemDetails constructionItemDetails) {
			ConstructionItem selectedConstructionItem = constructionItemDetails.ConstructionItem;
			if (selectedConstructionItem == null) {
				constructionItemDetails.ConstructionItem = containerForConstructionItems.GetFirstElement<ConstructionItem>();
				return;
			}

			constructionItemDetails.ConstructionItem = containerForConstructionItems.GetNextElement<ConstructionItem>(selectedConstructionItem);
		}

		[Rpc(RpcSources.InputAuthority, RpcTargets.StateAuthority, InvokeLocal = true, HostMode = RpcHostMode.SourceIsHostPlayer)]
		public void RPC_SelectPrevious(ContainerForLicenseItems containerForLicenseItems, LicenseItemDetails licenseItemDetails) {
			LicenseItem selectedLicenseItem = licenseItemDetails.LicenseItem;
			if (selectedLicenseItem == null) {
				licenseItemDetails.LicenseItem = containerForLicenseItems.GetFirstElement<LicenseItem>();
				return;
			}

			licenseItemDetails.LicenseItem = containerForLicenseItems.GetPreviousElement<LicenseItem>(selectedLicenseItem);
		}

		[Rpc(RpcSources.InputAuthority, RpcTargets.StateAuthority, InvokeLocal = true, HostMode = RpcHostMode.SourceIsHostPlayer)]
		public void RPC_SelectNext(ContainerForLicenseItems containerForLicenseItems, LicenseItemDetails licenseItemDetails) {
			LicenseItem selectedLicenseItem = licenseItemDetails.LicenseItem;
			if (selectedLicenseItem == null) {
				licenseItemDetails.LicenseItem = containerForLicenseItems.GetFirstElement<LicenseItem>();
				return;
			}

			licenseItemDetails.LicenseItem = containerForLicenseItems.GetNextElement<LicenseItem>(selectedLicenseItem);
		}

		[Rpc(RpcSources.InputAuthority, RpcTargets.StateAuthority, InvokeLocal = true, HostMode = RpcHostMode.SourceIsHostPlayer)]
		public void RPC_SelectPrevious(ContainerForClickAndCollectItems containerForClickAndCollectItems, ClickAndCollectItemDetails clickAndCollectItemDetails) {
			ClickAndCollectItem selectedClickAndCollectItem = clickAndCollectItemDetails.ClickAndCollectItem;
			if (selectedClickAndCollectItem == null) {
				clickAndCollectItemDetails.ClickAndCollectItem = containerForClickAndCollectItems.GetFirstElement<ClickAndCollectItem>();
				return;
			}

			clickAndCollectItemDetails.ClickAndCollectItem = containerForClickAndCollectItems.GetPreviousElement<ClickAndCollectItem>(selectedClickAndCollectItem);
		}

		[Rpc(RpcSources.InputAuthority, RpcTargets.StateAuthority, InvokeLocal = true, HostMode = RpcHostMode.SourceIsHostPlayer)]
		public void RPC_SelectNext(ContainerForClickAndCollectItems containerForClickAndCollectItems, ClickAndCollectItemDetails clickAndCollectItemDetails) {
			ClickAndCollectItem selectedClickAndCollectItem = clickAndCollectItemDetails.ClickAndCollectItem;
			if (selectedClickAndCollectItem == null) {
				clickAndCollectItemDetails.ClickAndCollectItem = containerForClickAndCollectItems.GetFirstElement<ClickAndCollectItem>();
				return;
			}

			clickAndCollectItemDetails.ClickAndCollectItem = containerForClickAndCollectItems.GetNextElement<ClickAndCollectItem>(selectedClickAndCollectItem);
		}

		[Rpc(RpcSources.InputAuthority, RpcTargets.StateAuthority, InvokeLocal = true, HostMode = RpcHostMode.SourceIsHostPlayer)]
		public void RPC_SelectPrevious(ContainerForWorkerItems containerForWorkerItems, WorkerItemDetails workerItemDetails) {
			WorkerItem selectedWorkerItem = workerItemDetails.WorkerItem;
			if (selectedWorkerItem == null) {
				workerItemDetails.WorkerItem = containerForWorkerItems.GetFirstElement<WorkerItem>();
				return;
			}

			workerItemDetails.WorkerItem = containerForWorkerItems.GetPreviousElement<WorkerItem>(selectedWorkerItem);
		}

		[Rpc(RpcSources.InputAuthority, RpcTargets.StateAuthority, InvokeLocal = true, HostMode = RpcHostMode.SourceIsHostPlayer)]
		public void RPC_SelectNext(ContainerForWorkerItems containerForWorkerItems, WorkerItemDetails workerItemDetails) {
			WorkerItem selectedWorkerItem = workerItemDetails.WorkerItem;
			if (selectedWorkerItem == null) {
				workerItemDetails.WorkerItem = containerForWorkerItems.GetFirstElement<WorkerItem>();
				return;
			}

			workerItemDetails.WorkerItem = containerForWorkerItems.GetNextElement<WorkerItem>(selectedWorkerItem);
		}
	}
}
