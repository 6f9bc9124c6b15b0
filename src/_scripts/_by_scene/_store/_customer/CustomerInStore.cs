/*
 * Drives one shop customer over the network. On initialization it subscribes to day and currency
 * signals, builds the customer's visuals, and on the state authority rolls a random shopping list
 * and starts the Lifecycle coroutine. That coroutine enters the store, collects each listed
 * article from shelves (skipping ones not found or priced above the customer's limit), queues at a
 * cash register, waits for scanning and payment, then leaves and despawns. The authority writes
 * Position and Rotation each network tick, and other peers ease their transform toward those
 * values every frame. Spawned must run first because it creates the lists that SetBasket,
 * RunAfterBasketInitialization and the coroutines use.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using _scripts._by_scene._common;
using _scripts._by_scene._store._article;
using _scripts._by_scene._store._cash_register;
using _scripts._by_scene._store._common;
using _scripts._by_scene._store._customer._emotions;
using _scripts._by_scene._store._customer._inverse_kinematics;
using _scripts._by_scene._store._daily_price_changes;
using _scripts._by_scene._store._pricing;
using _scripts._by_scene._store._shelf;
using _scripts._by_scene._store._statistics;
using _scripts._by_scene._store._time;
using _scripts._custom_settings._currency;
using _scripts._save_system;
using Fusion;
using ModestTree;
using Produktivkeller.SimpleLogging;
using Produktivkeller.SimpleTools.Transform_Handling;
using JaldaLor.ShopSimulatorModding.Article;
using JaldaLor.ShopSimulatorModding.Basket;
using JaldaLor.ShopSimulatorModding.Currency;
using JaldaLor.ShopSimulatorModding.License;
using JaldaLor.ShopSimulatorModding.Customer;
using JaldaLor.ShopSimulatorModding.Customer.Inverse_Kinematics;
using JaldaLor.ShopSimulatorModding.Customer.Simple_Payment;
using JaldaLor.ShopSimulatorModding.Shelf;
using UnityEngine;
using Time = UnityEngine.Time;
using Zenject;
using Random = UnityEngine.Random;

namespace _scripts._by_scene._store._customer
{
    public partial class CustomerInStore : NetworkBehaviourInStore
    {
        // --- Unity Inspector & Zenject Injections ---
        public CustomerMovement                                                                        customerMovement;
        /// <summary>
        /// Shown while PaymentType is Card, hidden again when PaymentType returns to None;
        /// cashPresentation below does the same for Cash (see OnPaymentTypeChanged).
        /// </summary>
        public PaymentCardOrMoney                                                                      cardPresentation;
        public PaymentCardOrMoney                                                                      cashPresentation;
        /// <summary>
        /// Cash the customer hands over, set in WaitForPayment from DeterminePaymentAmount and
        /// copied to the register's CashOfCustomer; stays 0 for card payment.
        /// </summary>
        public int                                                                                     cash;
        public BasketInStore                                                                           basketInStore;
        public  CustomerInverseKinematics                                                               customerInverseKinematics;
        public Transform                                                                                customerHandTargetForPayment;
        /// <summary>
        /// Passed together with customerHandTargetForPayment to the inverse kinematics when
        /// presenting or withdrawing the payment.
        /// </summary>
        public Bewildered.UDictionary<Finger, Transform>                                                customerFingerTargetsForPayment;
        /// <summary>
        /// Gets a new outline each time the bills are rebuilt; while it is unset,
        /// OnCurrencyChangedSignal does nothing.
        /// </summary>
        public GameObject                                                                               billOutline;
        /// <summary>
        /// Each entry is a parent whose children are replaced by a fresh bill instance on a
        /// currency change; null entries are skipped.
        /// </summary>
        public List<Transform>                                                                          bills;
        /// <summary>
        /// Used when the content provider offers no bill matching the current currency.
        /// </summary>
        public Bill                                                                                     billFallback;
        [Header("Read-only")]
        public List<Article>                                                                            articlesInShoppingList;
        [SerializeField] private CustomerEmotion customerEmotion;
        [Inject]                         private ContentProvider        _contentProvider;
        [Inject]                         private DiContainer            _diContainer;
        [Inject]                         private SignalBus              _signalBus;
        [Inject]                         private Persistence            _persistence;
        [Inject]                         private ArticleLimitPerShoppingTrip _articleLimitPerShoppingTrip;
        [Inject]                         private Currency               _currency;

        // --- Logical References ---
        private CashRegisterInStore                                     _cashRegisterInStore;

        /// <summary>
        /// Instance created once in OnCustomerIdChanged; supplies the speed modifier, card payment
        /// chance and price tolerance. Null until a customer id has been applied.
        /// </summary>
        private JaldaLor.ShopSimulatorModding.Customer.Customer _customer;
        private Basket     _basket;
        /// <summary>
        /// Last queue position the customer walked to, so it only moves again when the register
        /// reports a different position.
        /// </summary>
        private Vector3    _lastPositionInQueue;
        /// <summary>
        /// True after initialization and after a finished payment, false from the first picked-up
        /// article on; OnEndOfDaySignal only sends the customer away while it is true.
        /// </summary>
        private bool       _canLeaveTheShopWithoutThePlayerLosingMoney;
        /// <summary>
        /// Compartment used for the previous article; PickUpNextArticle reuses it without walking
        /// if it still holds the next article.
        /// </summary>
        private ShelfCompartmentInStore   _shelfCompartmentInStore;
        /// <summary>
        /// Created in OnInitializeInStore and used by GoToCounter to wait for, and then get, a free
        /// register.
        /// </summary>
        private WaitForCashRegisterBehaviour waitForCashRegisterBehaviour;
        private SimpleCardPayment            _simpleCardPayment;

        // --- Local State ---
        private List<ArticleInStore>                                                    _articlesInShoppingBag;
        /// <summary>
        /// Queued by RunAfterBasketInitialization and invoked by SetBasket.
        /// </summary>
        private List<Action>                                                            _actionsToRunAfterBasketInitialization;
        // ====================================================================
        // Lifecycle & Event Handling
        // ====================================================================
        public override void Spawned()
        {
            // Created here rather than at declaration time, so any call to SetBasket,
            // RunAfterBasketInitialization or the lifecycle before Spawned finds these lists null.
            _articlesInShoppingBag                 = new List<ArticleInStore>();
            _actionsToRunAfterBasketInitialization = new List<Action>();
            // Snaps instead of interpolating so a freshly spawned customer does not glide in from
            // its prefab position.
            UpdatePositionAndRotationOnClient(true);
        }
        public override void Despawned(NetworkRunner runner, bool hasState)
        {
            // Null-conditional so despawning still works when no signal bus was injected.
            _signalBus?.TryUnsubscribe<CurrencyChangedSignal>(OnCurrencyChangedSignal);
            _signalBus?.TryUnsubscribe<EndOfDaySignal>(OnEndOfDaySignal);
            _signalBus?.TryUnsubscribe<DayChangedSignal>(OnDayChangedSignal);
        }
        
        // --- Basket Initialization ---
        public void SetBasket(Basket basket)
        {
            // Every queued action runs on each call; the queue is not cleared, so calling
            // SetBasket twice runs them twice.
            _basket = basket;
            _actionsToRunAfterBasketInitialization.ForEach(a=>a?.Invoke());
        }
        // --- Presenter Lifecycle Override ---
        protected override void OnInitializeInStore()
        {
            // Matched by the TryUnsubscribe calls in Despawned.
            _signalBus.Subscribe<EndOfDaySignal>(OnEndOfDaySignal);
            _signalBus.Subscribe<DayChangedSignal>(OnDayChangedSignal);
            _signalBus.Subscribe<CurrencyChangedSignal>(OnCurrencyChangedSignal);

            // Starts true so a customer that has picked up nothing may be sent away at end of day.
            _canLeaveTheShopWithoutThePlayerLosingMoney = true;
            
            // Trigger initial setup for any state that was loaded before this presenter component initialized
            OnCustomerIdChanged(); 
            // OnCurrencyChangedSignal takes no argument; it reads the current currency from
            // settings itself.
            OnPaymentTypeChanged();  
            OnCurrencyChangedSignal();  

            // Built on every peer, but only GoToCounter on the authority uses it.
            waitForCashRegisterBehaviour = new WaitForCashRegisterBehaviour(
                customerMovement,
                customerEmotion
            );  
            // Only the State Authority controls the customer's lifecycle and AI.
            if (!HasStateAuthority)
                return;
            // Must run before Lifecycle, since PickUpAllArticles loops over the list this fills.
            GenerateRandomShoppingList();
            StartCoroutine(Lifecycle());
        }

        /// <summary>
        /// Rebuilds every bill model for the current currency. Euro and Dollar are matched to bills
        /// by the ids "euro" and "dollar"; any other currency, or a missing match, uses
        /// billFallback.
        /// </summary>
        private void OnCurrencyChangedSignal()
        {
            if (!IsInitialized())
                return;
            if (!billOutline)
                return;

            var                   currencyIdInSettings = _currency.GetCurrent();
            JaldaLor.ShopSimulatorModding.Currency.Bill bill = _contentProvider.GetAllBills().FirstOrDefault(c =>
                (currencyIdInSettings == CurrencyId.Euro && c.GetId() == "euro") ||
                (currencyIdInSettings == CurrencyId.Dollar && c.GetId() == "dollar")
            );
            if (!bill) 
                bill = billFallback;
            
            foreach (Transform b in bills)
            {
                if (!b)
                    continue;
                // Old bill instances are removed first so each parent holds only the newly created
                // bill.
                ChildDeleter.DeleteAllChildren(b);
                GameObject instance = _diContainer.InstantiatePrefab(bill,b);
                // Each bill is put on the payment layer and given a BillInStore component.
                instance.SetLayerRecursive("Payment Card or Money");
                instance.AddComponent<BillInStore>();
            }
            // An existing outline is destroyed before OutlineAdder adds a new one, so the new bill
            // children are covered by a single outline.
            if (billOutline.TryGetComponent(out Outline outline))
                Destroy(outline);
            OutlineAdder.AddOutlineForBills(billOutline);
        }
        public override void FixedUpdateNetwork()
        {
            // Only the authority writes the shared transform values; other peers read them in
            // UpdatePositionAndRotationOnClient.
            if (!HasStateAuthority) return;
            Transform t = transform;
            // Sync position & rotation
            if (Vector3.Distance(t.position, Position) > 0.1f)
                Position = t.position;
            // Position is written only after moving more than 0.1 units and Rotation after turning
            // more than 1 degree, which skips updates for tiny changes.
            if (Quaternion.Angle(t.rotation, Rotation) > 1.0f)
                Rotation = t.rotation;
        }
        protected override void OnUpdate()
        {
            UpdatePositionAndRotationOnClient();
        }
        /// <summary>
        /// Skipped on the authority, which moves the real transform, and when no network Object
        /// exists yet.
        /// </summary>
        private void UpdatePositionAndRotationOnClient(bool instant=false)
        {
            if (HasStateAuthority || !Object)
                return;
            
            if (instant)
            {
                Transform t = transform;
                t.rotation = Rotation;
                t.position = Position;
                return;
            }
            
            var speedModifier = 1f;
            if (_customer)
                speedModifier = _customer.GetSpeedModifier();
            // Moves a fixed share of the remaining gap each frame: at 60 fps and speed modifier 1
            // the factor is about 0.167, so roughly a sixth of the distance is covered per frame.
            // A faster customer gets a larger factor, and Lerp clamps it at 1.
            transform.rotation = Quaternion.Lerp(transform.rotation, Rotation, Time.deltaTime * 10f * speedModifier);
            transform.position = Vector3.Lerp(transform.position, Position, Time.deltaTime * 10f * speedModifier);
        }
        
        /// <summary>
        /// Only on the authority, and only for customers not holding unpaid articles. Running
        /// coroutines are stopped; an initialized customer walks out, otherwise it is despawned at
        /// once.
        /// </summary>
        private void OnEndOfDaySignal()
        {
            if (!HasStateAuthority)
                return;
            
            if (_canLeaveTheShopWithoutThePlayerLosingMoney is false)
                return;
            StopAllCoroutines();
            if (IsInitialized())
                StartCoroutine(LeaveStore());
            else
                Runner.Despawn(Object);
        }
        
        /// <summary>
        /// Unlike end of day, this ignores the payment state: it despawns every live article in the
        /// bag and then the customer itself.
        /// </summary>
        private void OnDayChangedSignal()
        {
            if (!HasStateAuthority)
                return;
            // store may have closed/day changed while customer was in the middle of buying something
            StopAllCoroutines();
            foreach (ArticleInStore a in _articlesInShoppingBag)
            {
                if (a && a.Object)
                    Runner.Despawn(a.Object);
            }
            Runner.Despawn(Object);
        }
        /// <summary>
        /// Runs its body once: it returns when the id is blank or a customer instance already
        /// exists. The customer prefab is created under the CustomerVisuals child and its animators
        /// are handed to CustomerAnimations.
        /// </summary>
        private void OnCustomerIdChanged()
        {
            if (!IsInitialized())
                return;
            if (string.IsNullOrWhiteSpace(CustomerId.Value) || _customer)
                return;

            JaldaLor.ShopSimulatorModding.Customer.Customer customer = _contentProvider.GetCustomer(CustomerId.Value);
            _customer = _diContainer.InstantiatePrefabForComponent<JaldaLor.ShopSimulatorModding.Customer.Customer>(customer, 
                GetComponentInChildren<CustomerVisuals>().transform);
            var customerAnimations = GetComponent<CustomerAnimations>();
            customerAnimations.Apply(_customer.GetComponentsInChildren<Animator>().ToList());
            
            customerInverseKinematics.Initialize(_customer);
            // Movement is driven only on the authority, so only there it gets the speed modifier;
            // animation speed is adjusted on every peer.
            if (HasStateAuthority)
                customerMovement.ApplySpeedModifier(customer.GetSpeedModifier());
            customerAnimations.ModifySpeed(customer.GetSpeedModifier());
            
            _simpleCardPayment = _customer.GetComponent<SimpleCardPayment>();
            // When the customer brings its own card element, it becomes a card PaymentCardOrMoney
            // on the payment layer with an outline, and OnPaymentTypeChanged shows it instead of
            // cardPresentation.
            if (_simpleCardPayment)
            {
                var                               go   = _simpleCardPayment.GetElement();
                go.SetLayerRecursive("Payment Card or Money");
                var                               card = go.AddComponent<PaymentCardOrMoney>();
                card.paymentType = PaymentType.Card;
                OutlineAdder.AddOutlineForBills(go);
            }
        }
        /// <summary>
        /// Runs the stages in order; each stage after GoIntoStore returns at once or skips its work
        /// when the bag is empty, so such a customer goes straight to LeaveStore.
        /// </summary>
        private IEnumerator Lifecycle()
        {
            yield return GoIntoStore();
            yield return PickUpAllArticles();
            yield return GoToCounter();
            yield return WaitForPayment();
            yield return LeaveStore();
        }
        /// <summary>
        /// Waits until the player scans the articles and the customer pays.
        /// </summary>
        /// <returns></returns>
        private IEnumerator WaitForPayment()
        {
            // Without picked-up articles there is nothing to pay.
            if (_articlesInShoppingBag.Count == 0)
                yield break;

            // Waits until every live article is scanned; null or despawned articles do not hold
            // the wait, and losing the register ends it early.
            while (_cashRegisterInStore != null 
                   && _cashRegisterInStore.IsAvailable() 
                   && _articlesInShoppingBag.Any(a=>a
                                                   && a.Object
                                                   && !a.HasBeenScanned()))
            {
                yield return null;
            }
            
            
            float chanceForCardPayment = _customer.GetChanceForCardPayment();
            // With a chance of 0.3, roughly three rolls in ten give a card payment.
            if (Random.Range(0f, 1f) <= chanceForCardPayment)
                PaymentType = PaymentType.Card;
            else
                PaymentType = PaymentType.Cash;
            
            cash = 0;
            if (PaymentType == PaymentType.Cash)
                cash = DeterminePaymentAmount();
            
            // The register became unavailable while waiting: PaymentType None hides the payment
            // props again, and the register is reset.
            if (_cashRegisterInStore && !_cashRegisterInStore.IsAvailable())
            {
                PaymentType = PaymentType.None;
                _cashRegisterInStore.ResetCompletely();
                yield break;
            }
            
            // Also covers the case where no register is assigned at all.
            if (!_cashRegisterInStore || !_cashRegisterInStore.IsAvailable())
            {
                PaymentType = PaymentType.None;
                if (_cashRegisterInStore)
                    _cashRegisterInStore.ResetCompletely();
                yield break;
            }
            
            // Handing over the cash amount and switching to TakePayment tells the register the
            // player can now take the payment.
            _cashRegisterInStore.CashOfCustomer = cash;
            _cashRegisterInStore.RegisterState = RegisterState.TakePayment;
            
            // Wait until the player has taken the payment
            while (_cashRegisterInStore && _cashRegisterInStore.IsAvailable() && _cashRegisterInStore.RegisterState == RegisterState.TakePayment)
                yield return null;
            PaymentType = PaymentType.None;
            
            // After the payment is taken the register may still be in card reader or change-giving
            // states; the customer waits until it leaves them.
            while (_cashRegisterInStore && 
                   _cashRegisterInStore.IsAvailable() && 
                   (_cashRegisterInStore.RegisterState == RegisterState.NeedToPutCardIntoCardReader ||
                    _cashRegisterInStore.RegisterState == RegisterState.InsertTotalIntoCardReader ||
                    _cashRegisterInStore.RegisterState == RegisterState.GiveChange
                    )
                   )
                yield return null;
            
            // Only a completed payment at an available register makes the customer happy and frees
            // the register for the next customer.
            if (_cashRegisterInStore && _cashRegisterInStore.IsAvailable())
            {
                customerEmotion.ShowEmotionForSeconds(Emotion.Happy, 3);
                _cashRegisterInStore.RemoveCurrentCustomer();
            }
            
            if (_cashRegisterInStore && !_cashRegisterInStore.IsAvailable())
                _cashRegisterInStore.ResetCompletely();

            // Payment is done, so end of day may now send this customer away.
            _canLeaveTheShopWithoutThePlayerLosingMoney = true;
        }
        /// <summary>
        /// Picks how much cash is handed over by rounding the scanned total up. For a total of
        /// 1234: 10% pay exactly 1234, 10% pay 1240, 40% pay 1300, 35% pay 2000 and 5% pay 10000.
        /// </summary>
        private int DeterminePaymentAmount()
        {
            int totalAmount = GetTotalForScannedArticlesInShoppingBag();
            float probability = Random.Range(0f, 1f);
            if (probability < 0.1f)
                return totalAmount;
            if (probability < 0.2f)
            {
                return 10 * Mathf.CeilToInt(totalAmount / 10f);
            }
            if (probability < 0.6f)
            {
                return 100 * Mathf.CeilToInt(totalAmount / 100f);
            }
            if (probability < 0.95f)
            {
                return 1000 * Mathf.CeilToInt(totalAmount / 1000f);
            }
            if (probability <= 1f) // To ensure all cases are covered
            {
                return 10000 * Mathf.CeilToInt(totalAmount / 10000f);
            }
            return 0;
        }
        /// <summary>
        /// The walk is repeated until the movement reports success.
        /// </summary>
        private IEnumerator GoIntoStore()
        {
            yield return customerMovement.GoToStoreEntry();
            while (!customerMovement.WasLastGoToSuccessful())
            {
                yield return customerMovement.GoToStoreEntry();
            }
        }
        /// <summary>
        /// Every completed PickUpNextArticle call removes at least the first list entry, so this
        /// loop ends once all wanted articles are handled.
        /// </summary>
        private IEnumerator PickUpAllArticles()
        {
            while (articlesInShoppingList.Count > 0)
            {
                yield return PickUpNextArticle();
            }
        }
        private IEnumerator PickUpNextArticle()
        {
            // Entry 0 is always the article currently being fetched.
            Article article = articlesInShoppingList[0];
            
            // This check is for when the search would start from the same shelf that led to the failure
            if (!_shelfCompartmentInStore || !_shelfCompartmentInStore.HasAtLeastOneOf(article.GetId()))
            {
                // Defines the search start point
                ShelfCompartmentInStore startingCompartment = FindShelfCompartmentWithDesiredArticle(article);
                // No shelf holds the article: it is counted as not found, the customer is sad,
                // every copy of it leaves the list, and the customer walks to a spot nearby and
                // waits 4 seconds.
                if (!startingCompartment)
                {
                    Debug.Log($"[CUSTOMER] Could not find article with ID: [{article.GetId()}].");
                    Statistics.Instance.TrackArticleNotFound();
                    customerEmotion.ShowEmotionForSeconds(Emotion.Sad, 3, article);
                    RemoveAllOfThisArticleFromShoppingList(article);
                    yield return customerMovement.GoToRandomNearPositionToCry();
                    yield return new WaitForSeconds(4);
                    yield break; // End this sub-routine and let the main Lifecycle loop continue
                }
                // Remembered so the next article can be taken from the same compartment without a
                // new search.
                _shelfCompartmentInStore = startingCompartment;
                SetLookTarget(startingCompartment.transform, 0.5f);
                yield return customerMovement.GoToShelfCompartment(startingCompartment.GetRandomCustomerSocket());
            }
            
            if(_shelfCompartmentInStore)
            {
                SetLookTarget(_shelfCompartmentInStore.transform, 0.5f);
                customerInverseKinematics.LookAt(_shelfCompartmentInStore.transform);
            }
            
            // Random pause of 0.7 to 1.3 seconds before deciding whether to take the article.
            yield return new WaitForSeconds(Random.Range(0.7f, 1.3f));
            
            // A too-expensive article is dropped together with all its duplicates in the list.
            if (ThePriceIsTooHigh(article))
            {
                Statistics.Instance.TrackArticleWasTooExpensive();
                customerEmotion.ShowEmotionForSeconds(Emotion.TooExpensive, 3);
                RemoveAllOfThisArticleFromShoppingList(article);
                yield break;
            }
            
            // This is where the customer finds an article and takes it
            bool success = PickUpArticleFromShelfCompartment(article, _shelfCompartmentInStore);
            
            // Another random pause after grabbing, before looking away.
            yield return new WaitForSeconds(Random.Range(0.7f, 1.3f));
            
            SetLookTarget(null);
            customerInverseKinematics.StopLookingAtAnything();

            if (success)
            {
                RemoveCurrentArticleFromShoppingList();
            }
            else
            {
                // Failure means the compartment ran out between the check above and the pick-up;
                // the retry sees the empty compartment and searches the shelves again.
                yield return PickUpNextArticle();
            }
        }

        /// <summary>
        /// Compares the store price with a limit derived from the market price. The tolerance is
        /// applied as a fraction: market 2.00 with tolerance 0.2 gives 2.40, and in 10% of calls
        /// this is multiplied by 1.3 to 3.12. A price of 2.50 is then too high unless the 1.3
        /// factor was rolled.
        /// </summary>
        private bool ThePriceIsTooHigh(Article article)
        {
            float articlePrice = Pricing.Instance.GetPriceFor(article.GetId().ToArticleByteId());
            float marketPrice  = DailyPriceChanges.Instance.GetMarketPrice(article);

            // Customers pay based on the market, contentprovider price is just a store suggestion.
            // They have personalized price toleranz.
            // Some customers don't care about the price at all.
            float priceToleranceInPercent = _customer.GetPriceToleranceInPercent();
            var   adjustedMarketPrice     = marketPrice * (1f + priceToleranceInPercent);

            // In 10% of cases they accept a higher price than the usual, like an article was worht it, whatever their reason is.
            float randomFactor = (Random.value < 0.1f) ? 1.3f : 1f;
            if (randomFactor > 1)
            {
                SLog.Debug($"[Random Factor Applied] For article ID: {article.GetId()}, accepting up to 30% higher than usual price.");
            }

            float finalThreshold = adjustedMarketPrice * randomFactor;

            if (articlePrice > finalThreshold)
            {
                SLog.Debug($"[Purchase Decision] Customer will NOT buy article ID: {article.GetId()} as the price {articlePrice} is too high. Limit was {finalThreshold}.");
                return true;
            }
            return false;
        }
        
        /// <summary>
        /// Returns false without side effects when the compartment holds none of the article;
        /// otherwise it shows the basket, takes one article off the shelf, links it to this
        /// customer and puts it in the bag.
        /// </summary>
        private bool PickUpArticleFromShelfCompartment(Article article, ShelfCompartmentInStore shelfCompartmentInStore)
        {
            if (!shelfCompartmentInStore.HasAtLeastOneOf(article.GetId()))
                return false;

            // customer should only leave the shop with all zero once the customer picked up an article, not on spawn or store open because then he thinks he does not need an article, and despawns without paying and closes without errors
            _canLeaveTheShopWithoutThePlayerLosingMoney = false;
            
            if (!basketInStore.IsActive)
                basketInStore.IsActive = true;
            
            ArticleInStore pickedUpArticle = shelfCompartmentInStore.PickUp();
            pickedUpArticle.AssignCustomer(this);
            _articlesInShoppingBag.Add(pickedUpArticle);
            return true;

        }
        
        
        /// <summary>
        /// Reads the stored total; returns 0 when the network Object is gone.
        /// </summary>
        public int GetTotalForScannedArticlesInShoppingBag()
        {
            if (!Object)
                return 0;
            
            return TotalForScannedArticlesInShoppingBag;
        }
        
        /// <summary>
        /// Only the authority computes the total: the sum of PriceAtPickUp over bag articles that
        /// still exist and have been scanned.
        /// </summary>
        public void CalculateTotalForScannedArticlesInShoppingBag()
        {
            if (!HasStateAuthority)
                return;

            // 1. Use LINQ Where to filter articles that are not null and have been scanned.
            // 2. Filter out any null or destroyed objects to prevent exceptions.
            // 3. Use LINQ Select to get a collection of only the prices.
            // 4. Use LINQ Sum to add all the prices together. This is the C# equivalent to reduce().
            TotalForScannedArticlesInShoppingBag = _articlesInShoppingBag.Where(a => a && a.Object && a.HasBeenScanned()).Sum(a => a.PriceAtPickUp);
        }
        
        private void SetLookTarget(Transform targetTransform, float distance = 1f)
        {
            customerMovement.SetLookTarget(targetTransform, distance);
        }
        
        /// <summary>
        /// Chooses at random among all compartments holding at least one of the article, so
        /// customers spread over several shelves; returns null when none does.
        /// </summary>
        private ShelfCompartmentInStore FindShelfCompartmentWithDesiredArticle(Article article)
        {
            List<ShelfCompartmentInStore> compartments = ShelfCompartmentInStore.All.Where(s => s.HasAtLeastOneOf(article.GetId())).ToList(); 
            if (compartments.Count == 0)
                return null;
            var index = Random.Range(0, compartments.Count);
            return compartments[index];
        }
        private IEnumerator GoToCounter()
        {
            // Making sure the things the customer did is counted, and there were no changes to the bag while the customer was standing in the queue
            // Would mean that the player could have started scanning things before the customer stands in the queue
            // and even made payment
            // It would be set up the same way the customer would wait for an available cash register if he had no article in the first place
            
            // If there are no articles the customer has picked up for some reason, then this thing is not needed
            if (_articlesInShoppingBag.Count == 0)
                yield break; 

            // Waits until the shared behaviour reports a register that is available.
            yield return waitForCashRegisterBehaviour.DoIt();   
            
            _cashRegisterInStore = waitForCashRegisterBehaviour.GetAvailableCashRegister();
            
            // Walks near the register first, then checks again, since the register or its queue
            // may have changed during the walk.
            yield return customerMovement.GoNearCashRegister(_cashRegisterInStore);
            
            
            // Restarting from the top repeats the whole wait-and-walk sequence with whatever
            // register is then available.
            if (!_cashRegisterInStore || !_cashRegisterInStore.IsAvailable() || !_cashRegisterInStore.PositionInQueueIsAvailable())
            {
                yield return GoToCounter();
                yield break;
            }
            
            // From here on the register knows this customer holds a queue slot.
            _cashRegisterInStore.ReserveSlot(this);
            while (_cashRegisterInStore && _cashRegisterInStore.IsAvailable() && !_cashRegisterInStore.IsNext(this))
            {
                // Wait in the queue
                // Get the first customer
                
                var positionInQueue = _cashRegisterInStore.GetCurrentPositionInQueue(this);
                SetLookTarget(_cashRegisterInStore.GetTransformForFirstCustomer(), 2.5f);
                if (positionInQueue == _lastPositionInQueue) // Note: Vector3 equality check is safe here.
                {
                    yield return null;
                    continue;
                }
                
                // Only walks when the reserved position moved, then waits 0.1 to 0.5 seconds
                // before checking again.
                yield return customerMovement.GoToReservedCashRegisterPosition(_cashRegisterInStore, this);

                _lastPositionInQueue = positionInQueue;
                
                // Wait to be next
                yield return new WaitForSeconds(Random.Range(0.1f, 0.5f));
            }
            
            // Check if the counter the customer was going to despawned or something else during the customers queue walk
            if (!_cashRegisterInStore || !_cashRegisterInStore.IsAvailable())
            {
                yield return GoToCounter();
                yield break;
            }
            
            // Faces the register camera and the player's position while taking the place of the
            // first customer.
            customerInverseKinematics.LookAt(_cashRegisterInStore.GetComponentInChildren<RegisterCameraControl>().transform);
            SetLookTarget(_cashRegisterInStore.GetComponentInChildren<RegisterActivity>().playerPositionTransform, 2.31f);
            yield return customerMovement.GoToCashRegisterPositionForFirstCustomer(_cashRegisterInStore);
            
            // Check if the counter the customer was going to despawned or something else during the customer walk to the cash regoster
            if (!_cashRegisterInStore || !_cashRegisterInStore.IsAvailable())
            {
                yield return GoToCounter();
                yield break;
            }
            
            // Keeps the customer at the first position while articles are handed over.
            customerMovement.StayAtCashRegisterPositionOfFirstCustomer(_cashRegisterInStore);
            
            _cashRegisterInStore.CustomerArrivedAtFirstPosition();
            // Counts every article in the bag, including ones skipped by the filter below, and is
            // used only for pacing the delays.
            int totalArticles = _articlesInShoppingBag.Count;
            int processedArticles = 0;
            // The filter is evaluated as the loop reaches each article, so once the register
            // becomes unavailable the remaining articles are not assigned.
            foreach (ArticleInStore article in _articlesInShoppingBag.Where(CashRegisterIsAvailableAndArticleExists))
            {
                // 1. Assign the article to the cash register.
                article.AssignCashRegister(_cashRegisterInStore);
                processedArticles++;
                // Delays are only added when the register moves articles with physics.
                if (_cashRegisterInStore.ShouldUsePhysicsForArticles())
                    yield return GetAppropriateDelay(totalArticles, processedArticles);
            }

            
            // The basket is hidden once all articles are handed to the register.
            basketInStore.IsActive = false;
            if (_cashRegisterInStore)
            {
                if (!_cashRegisterInStore.IsAvailable())
                    yield break;
                // Scan state lets the player start scanning; WaitForPayment then waits for every
                // article to be scanned.
                _cashRegisterInStore.RegisterState = RegisterState.Scan;
            }
        }
        private bool CashRegisterIsAvailableAndArticleExists(ArticleInStore article)
        {
            return _cashRegisterInStore != null && _cashRegisterInStore.IsAvailable() && article != null && article.Object != null;
        }
        /// <summary>
        /// No delay after the last article. Below 4 articles each gap is 0.2 seconds; from 4 on,
        /// the gaps share 0.75 seconds, for example 6 articles give 0.75 / 5 = 0.15 seconds per
        /// gap. The branch guard keeps the divisor at 3 or more.
        /// </summary>
        private IEnumerator GetAppropriateDelay(int totalArticles, int processedArticles)
        {
            if (IsLastArticle(totalArticles, processedArticles))
                yield break;
            
            if (HasFewArticles(totalArticles, 4))
            {
                // Delay like before for a small number of articles to feel natural.
                yield return new WaitForSeconds(0.2f);
            }
            else
            {
                // Spread the articles evenly over 0.75 seconds to avoid too much time passing.
                float delayPerArticle = 0.75f / (totalArticles - 1);
                yield return new WaitForSeconds(delayPerArticle);
            }
        }
        private bool IsLastArticle(int totalArticles, int processedArticles)
        {
            return processedArticles >= totalArticles;
        }
        private bool HasFewArticles(int totalArticles, int fewArticlesThreshold)
        {
            return totalArticles < fewArticlesThreshold;
        }
        
        /// <summary>
        /// Despawns the bag articles, stops looking at things, walks to the despawn point until the
        /// movement succeeds, then despawns the customer.
        /// </summary>
        private IEnumerator LeaveStore()
        {
            foreach (ArticleInStore articleInStore in _articlesInShoppingBag)
            {
                if (articleInStore.Object)
                {
                    Runner.Despawn(articleInStore.Object);
                }
            }
            
            customerInverseKinematics.StopLookingAtAnything();
            
            yield return customerMovement.GoToDespawnPoint();
            
            
            while (!customerMovement.WasLastGoToSuccessful())
            {
                yield return customerMovement.GoToDespawnPoint();
            }

            
            
            Runner.Despawn(Object);
        } 
        /// <summary>
        /// Draws articles with replacement, so the same article can appear more than once; the
        /// count comes from the per-trip limit.
        /// </summary>
        private void GenerateRandomShoppingList()
        {
            articlesInShoppingList = new List<Article>();
            List<Article> articles = GetAvailableArticles();
            
            
            int maxAmount =  _articleLimitPerShoppingTrip.Calculate();

            int numberOfArticles = DetermineAmountOfArticles(maxAmount);

            for (var i = 0; i < numberOfArticles; i++)
            {
                int index = Random.Range(0, articles.Count);
                articlesInShoppingList.Add(articles[index]);
            }
        }
        /// <summary>
        /// A limit of 3 or less is used as it is. Otherwise 10% take the full limit, 60% a medium
        /// amount and 30% a small amount; with a limit of 10, medium is 5 to 10 and small is 1 to
        /// 5.
        /// </summary>
        private int DetermineAmountOfArticles(int maxAmount)
        {
            // Determines how many articles a customer will buy
            if (maxAmount <= 3) // Copied originally, not sure what happens if the constant was different than 3
                return maxAmount;
            float probability = Random.value;
            if (probability < 0.1f)
                return maxAmount; // Big Shopper

            if (probability < 0.7f)
                return DetermineMediumAmount(maxAmount); // Normale Menge
                
            return DetermineSmallAmount(maxAmount); // Small Amount
        }
        private int DetermineMediumAmount(int maxAmount)
        {
            // Random.Range with ints excludes the upper bound, hence the +1 so maxAmount itself
            // can be drawn.
            return Random.Range(maxAmount/2, maxAmount+1);
        }
        private int DetermineSmallAmount(int maxAmount)
        {
            var half = maxAmount / 2;
            return Random.Range(1, half + 1);
        }
        private List<Article> GetAvailableArticles()
        {
            List<Article>? allArticles = _contentProvider.GetAllArticles();
            var allLicenses = _contentProvider.GetAllLicenses();
            // Since && binds tighter than ||, an article available at start is always included,
            // while any other article needs to be unlocked by license (or all unlocked by the
            // debug switch) and also be one the customer is interested in.
            var articles
                = allArticles
                 .Where(article => article.IsAvailableAtStart()
                                   || (
                                       _persistence.IsShopItemUnlockedByLicense(allLicenses, article)
                                       || DebugCommands.unlockAllInShop
                                       )
                                   && _persistence.CustomerIsInterestedInArticle(article.GetId()))
                    .ToList();
            return articles;
        }
        /// <summary>
        /// With the customer's own card element, Card only shows that element and returns early,
        /// skipping the hand pose and cardPresentation; None hides it and then continues below to
        /// withdraw the hand and hide both props.
        /// </summary>
        private void OnPaymentTypeChanged()
        {
            if (_simpleCardPayment)
            {
                if (PaymentType == PaymentType.Card)
                {
                    _simpleCardPayment.GetElement().SetActive(true);
                    return;
                }
                if (PaymentType == PaymentType.None)
                {
                    _simpleCardPayment.GetElement().SetActive(false);
                }
            }

            if (PaymentType == PaymentType.Card)
            {
                customerInverseKinematics.PresentPayment(customerHandTargetForPayment, customerFingerTargetsForPayment);
                cardPresentation.gameObject.SetActive(true);
            }
            else if (PaymentType == PaymentType.Cash)
            {
                customerInverseKinematics.PresentPayment(customerHandTargetForPayment, customerFingerTargetsForPayment);
                cashPresentation.gameObject.SetActive(true);
            }
            else if (PaymentType == PaymentType.None)
            {
                customerInverseKinematics.StopPresentingPayment(customerHandTargetForPayment, customerFingerTargetsForPayment);
                cardPresentation.gameObject.SetActive(false);
                cashPresentation.gameObject.SetActive(false);
            }
        }
        // Get the basket from the customer
        public Basket GetBasket()
        {
            // Returns null when no basket has been set yet.
            if (!_basket)
                return null;
            return _basket;
        }
        // Get an available article socket inside the basket
        public ArticleSocket GetArticleSocketInBasketFor(ArticleInStore articleInStore)
        {
            if (!_basket)
                return null;
            // Determine the article size.
            ArticleSize articleSize  = _contentProvider.GetArticle(articleInStore.ArticleByteId.ToArticleStringId()).GetArticleSize();

            if (!_basket.GetArticleSizes().Contains(articleSize))
                return null;

            // Get the appropriately sized socket.
            var sockets = _basket.GetArticleSockets(articleSize);

            // Find and return a free socket.
            ArticleSocket[]? componentsInChildren = sockets.GetComponentsInChildren<ArticleSocket>();
            foreach (ArticleSocket s in componentsInChildren)
            {
                if (s.transform.childCount == 0)
                    return s;
            }

            return null;
        }
        
        /// <summary>
        /// Removes every entry equal to the article, so duplicates on the list are dropped too.
        /// </summary>
        private void RemoveAllOfThisArticleFromShoppingList(Article article)
        {
            articlesInShoppingList.RemoveAll(a => a == article);
        }
        /// <summary>
        /// Removes only entry 0, the article just fetched; later duplicates stay on the list.
        /// </summary>
        private void RemoveCurrentArticleFromShoppingList()
        {
            if (articlesInShoppingList.IsEmpty())
                return;
            articlesInShoppingList.RemoveAt(0);
        }
        public JaldaLor.ShopSimulatorModding.Customer.Customer GetCustomer()
        {
            return _customer;
        }

        public ArticleInStore GetNextArticleThatHasNotBeenScanned()
        {
            // Returns null when every article in the bag has been scanned.
            return _articlesInShoppingBag.FirstOrDefault(a => !a.HasBeenScanned());
        }
        
        public void RunAfterBasketInitialization(Action action)
        {
            // The same delegate is queued only once, so repeated registration does not run it
            // twice per SetBasket call.
            if (_actionsToRunAfterBasketInitialization.Contains(action))
                return;
            _actionsToRunAfterBasketInitialization.Add(action);
        }
    }
}
