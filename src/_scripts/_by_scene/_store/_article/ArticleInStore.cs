/*
 * Keeps a networked store article's model in the right place as it moves between an article box, a
 * click-and-collect box, a customer's basket, a cash register and a bag. State-authority code
 * calls one of the Assign methods, which sets one location reference and clears the others. Every
 * peer then reacts through OnVisualAssignmentChanged, which animates the local model into its new
 * parent. While the article lies on a cash register that uses physics, the authority writes the
 * networked Position and Rotation and other clients ease toward them. When the day changes,
 * articles still on a register are despawned.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using _scripts._by_scene._common;
using _scripts._by_scene._store._cash_register;
using _scripts._by_scene._store._click_and_collect;
using _scripts._by_scene._store._common;
using _scripts._by_scene._store._customer;
using _scripts._by_scene._store._delivery._article_box;
using _scripts._by_scene._store._pricing;
using _scripts._by_scene._store._time;
using Dreamteck.Splines;
using Fusion;
using Produktivkeller.SimpleAudioSolution.Access;
using Produktivkeller.SimpleCoroutines;
using JaldaLor.ShopSimulatorModding.Article;
using JaldaLor.ShopSimulatorModding.Shelf;
using UnityEngine;
using Time = UnityEngine.Time;
using Zenject;

namespace _scripts._by_scene._store._article
{
    public class ArticleInStore : NetworkBehaviourInStore
    {
        /// <summary>
        /// Shared by every instance, so consecutive physics placements on any register avoid the
        /// slot used just before; -1 means no slot has been used yet.
        /// </summary>
        private static int lastUsedSlotIndex = -1;

        /// <summary>
        /// Adds an upward offset during move animations; it is evaluated at the lerp fraction from
        /// 0 to 1, so its shape sets the arc of the hop.
        /// </summary>
        [SerializeField] private AnimationCurve yLocalPositionWhileMoving;
        [Networked] [SerializeField] [DrawIf(nameof(IsEditorWritable), true)] public byte ArticleByteId { get; set; }
        /// <summary>
        /// Changing any of these location references makes each peer run OnVisualAssignmentChanged,
        /// and the Assign methods leave at most one of them set.
        /// </summary>
        [Networked, OnChangedRender(nameof(OnVisualAssignmentChanged))] [SerializeField] [DrawIf(nameof(IsEditorWritable), true)] private ArticleBoxInStore ArticleBoxInStore { get; set; }
        [Networked, OnChangedRender(nameof(OnVisualAssignmentChanged))] [SerializeField] [DrawIf(nameof(IsEditorWritable), true)] public ClickAndCollectBoxInStore ClickAndCollectBoxInStore { get; set; }
        [Networked] [SerializeField] [DrawIf(nameof(IsEditorWritable), true)] private int PositionInArticleBox { get; set; }
        [Networked] [SerializeField] [DrawIf(nameof(IsEditorWritable), true)] public int PriceAtPickUp { get; set; }
        [Networked, OnChangedRender(nameof(OnVisualAssignmentChanged))] [SerializeField] [DrawIf(nameof(IsEditorWritable), true)] private CustomerInStore CustomerInStore { get; set; }
        [Networked, OnChangedRender(nameof(OnVisualAssignmentChanged))] [SerializeField] [DrawIf(nameof(IsEditorWritable), true)] private CashRegisterInStore CashRegisterInStore { get; set; }
        [Networked, OnChangedRender(nameof(OnVisualAssignmentChanged))] [SerializeField] [DrawIf(nameof(IsEditorWritable), true)] private BagInStore BagInStore { get; set; }
        /// <summary>
        /// Written only by the state authority while the article sits unbagged on a register that
        /// uses physics; other clients read these values to follow it.
        /// </summary>
        [Networked] [SerializeField] [DrawIf(nameof(IsEditorWritable), true)] private Vector3 Position { get; set; }
        [Networked] [SerializeField] [DrawIf(nameof(IsEditorWritable), true)] private Quaternion Rotation { get; set; }
        [Networked] [SerializeField] [DrawIf(nameof(IsEditorWritable), true)] public NetworkBool IsCreatedByAutomaticRestocking { get; set; }

        [Inject] private ContentProvider _contentProvider;
        [Inject] private DiContainer _diContainer;
        [Inject] private SignalBus _signalBus;

        private Article _article;
        private Outline _outline;
        private bool _outlineActive;
        /// <summary>
        /// Copied from the networked flag at spawn so AlterAnimationForAutomaticRestocking can hand
        /// it out once.
        /// </summary>
        private bool _wasCreatedByAutomaticRestocking;

        public override void Spawned() {
            _wasCreatedByAutomaticRestocking = IsCreatedByAutomaticRestocking;
        }

        public override void Despawned(NetworkRunner runner, bool hasState)
        {
            base.Despawned(runner, hasState);
            // Undoes the day-change subscription made in OnInitializeInStore.
            _signalBus?.TryUnsubscribe<DayChangedSignal>(OnDayChangedSignal);
        }

        /// <returns>True if the rule should be changed.</returns>
        public bool AlterAnimationForAutomaticRestocking() {
            // Reports the spawn-time flag once and then clears it: for an article spawned by
            // automatic restocking, the first call returns true and later calls return false.
            var temp = _wasCreatedByAutomaticRestocking;
            _wasCreatedByAutomaticRestocking = false;
            return temp;
        }

        protected override void OnInitializeInStore()
        {
            // The socket is registered and the model created before OnVisualAssignmentChanged
            // runs, so there is a model to move to its current location.
            _signalBus.Subscribe<DayChangedSignal>(OnDayChangedSignal);
            TryToAssignToSlotInBox();
            CreateVisual();

            OnVisualAssignmentChanged();
        }

        private void CreateVisual()
        {
            // Only one model is created per article.
            if(_article) return; //Is already created.
            
            // The byte id is turned into a string id to find the prefab, and the container
            // instantiates it so the prefab's components receive injection.
            Article article = _contentProvider.GetArticle(ArticleByteId.ToArticleStringId());
            _article = _diContainer.InstantiatePrefabForComponent<Article>(article, transform);
            Transform articleTransform = _article.transform;
            articleTransform.localPosition = Vector3.zero;
            articleTransform.localRotation = Quaternion.identity;
        
            // Colliders go on the Article layer and start disabled; MoveToCashRegister enables the
            // first collider again.
            Collider[] colliders = _article.GetComponentsInChildren<Collider>();
            foreach (Collider coll in colliders)
            {
                coll.gameObject.layer = LayerMask.NameToLayer("Article");
                coll.enabled = false;
            }
        }

        public override void FixedUpdateNetwork()
        {
            // Only the authority syncs, and only for an unbagged article on a physics-based
            // register.
            if (!HasStateAuthority) return;
            if (!CashRegisterInStore) return;
            if (!CashRegisterInStore.ShouldUsePhysicsForArticles()) return;
            if (BagInStore) return;

            Transform parent = transform;
            // The 1 mm and 1 degree thresholds stop tiny jitter from rewriting networked state
            // every tick.
            if (Vector3.Distance(parent.position, Position) > 0.001f)
            {
                Position = parent.position;
            }
            if (Quaternion.Angle(parent.rotation, Rotation) > 1)
            {
                Rotation = parent.rotation;
            }
        }

        protected override void OnUpdate()
        {
            UpdatePositionAndRotationOnClient();
        }

        /// <summary>
        /// With instant the pose snaps. Otherwise each frame covers 10 × deltaTime of the remaining
        /// gap, about 17% at 60 fps, so the article eases toward the authority's pose.
        /// </summary>
        private void UpdatePositionAndRotationOnClient(bool instant = false)
        {
            if (HasStateAuthority) return;
            if (!Object) return;
            if (!CashRegisterInStore) return;
            if (!CashRegisterInStore.ShouldUsePhysicsForArticles()) return;
            if (BagInStore) return;

            if (instant)
            {
                Transform parent = transform;
                parent.rotation = Rotation;
                parent.position = Position;
            }
            else
            {
                transform.rotation = Quaternion.Lerp(transform.rotation, Rotation, Time.deltaTime * 10);
                transform.position = Vector3.Lerp(transform.position, Position, Time.deltaTime * 10);
            }
        }

        private void OnDayChangedSignal()
        {
            if (!HasStateAuthority) return;

            // Only articles still on a register at day change are removed.
            if (CashRegisterInStore)
            {
                Runner.Despawn(Object);
            }
        }

        private async void MoveToArticleBox()
        {
            if (!ArticleBoxInStore) return;
            // Skips the move if the article is already inside this box.
            if (ArticleBoxInStore == GetComponentInParent<ArticleBoxInStore>()) return;

            Transform slot = ArticleBoxInStore.GetComponentInChildren<ArticleBoxSockets>().GetSocket(PositionInArticleBox);
            transform.SetParent(slot);
            // Stops running animations so they don't fight the new one.
            StopAllCoroutines();
            
            // The start pose is read after reparenting, in the new parent's local space, so the
            // lerp runs from where the article is now to the socket origin.
            Vector3 startLocalPosition = transform.localPosition;
            Quaternion startLocalRotation = transform.localRotation;
            while (!gameObject.activeInHierarchy) await Task.Delay(100);
            // Polls every 100 ms until the object is active, because Unity cannot start coroutines
            // on an inactive GameObject.
            StartCoroutine(Coroutines.AsynchronousLerpValue
            (
                lerp =>
                {
                    // Moves to the parent origin with the curve's hop added, and turns to
                    // identity, over 0.3 s with ease-out.
                    transform.localPosition = Vector3.Lerp(startLocalPosition, Vector3.zero, lerp) + 
                                              yLocalPositionWhileMoving.Evaluate(lerp) * Vector3.up;
                    transform.localRotation = Quaternion.Lerp(startLocalRotation, Quaternion.identity, lerp);
                }, 
                0f, 1f, 0.3f,
                MappingFunctionType.EASE_OUT
            ));
            Scale(1f, 0, 0.1f);
        }

        private async void MoveToClickAndCollectBox()
        {
            if (!ClickAndCollectBoxInStore) return;
            // Without a box object the article has nowhere to go, so it stays put.
            if (ClickAndCollectBoxInStore.GetBox() is null) return;

            transform.SetParent(ClickAndCollectBoxInStore.GetBox().transform);
            StopAllCoroutines();
            
            Vector3 startLocalPosition = transform.localPosition;
            Quaternion startLocalRotation = transform.localRotation;
            while (!gameObject.activeInHierarchy) await Task.Delay(100);
            StartCoroutine(Coroutines.AsynchronousLerpValue
            (
                lerp =>
                {
                    transform.localPosition = Vector3.Lerp(startLocalPosition, Vector3.zero, lerp) + 
                                              yLocalPositionWhileMoving.Evaluate(lerp) * Vector3.up;
                    transform.localRotation = Quaternion.Lerp(startLocalRotation, Quaternion.identity, lerp);
                }, 
                0f, 1f, 0.3f,
                MappingFunctionType.EASE_OUT
            ));

            // After a 0.15 s delay the article shrinks to zero, so it disappears inside the box.
            Scale(0f, 0.15f, 0.1f);
        }

        /// <summary>
        /// Returns at once if the x scale is already within 0.01 of the target. Otherwise, after
        /// the delay, it lerps a uniform scale from the current x value to the target.
        /// </summary>
        public async void Scale(float targetScale, float delay = 0, float duration = 0.1f)
        {
            while (Math.Abs(transform.localScale.x - targetScale) < 0.01f) return;
            while (!gameObject.activeInHierarchy) await Task.Delay(100);
            StartCoroutine(Coroutines.InvokeAction(() =>
            {
                StartCoroutine(Coroutines.AsynchronousLerpValue
                (
                    lerp =>
                    {
                        transform.localScale = lerp * Vector3.one;
                    },
                    transform.localScale.x, targetScale,
                    duration,
                    MappingFunctionType.EASE_IN
                    
                ));
            }, delay));
        }

        private void TryToAssignToSlotInBox()
        {
            if (!ArticleBoxInStore) return;
            // The box's sockets hold a reference to this article at PositionInArticleBox.
            ArticleBoxInStore.GetComponentInChildren<ArticleBoxSockets>().PutArticleIntoSocket(this, PositionInArticleBox);
        }

        public void InstantMovementToNewParent(Transform parent)
        {
            // Reparenting to the same parent is skipped, so no running animation is cut short.
            if (transform.parent == parent) return;
            
            transform.SetParent(parent);
            StopAllCoroutines();
            transform.localPosition = Vector3.zero;
            transform.localRotation = Quaternion.identity;
        }
        
        /// <summary>
        /// yMultiplier scales the curve's hop, and 0 gives a straight path.
        /// </summary>
        public async void AnimateMovementToNewParent(Transform parent, float yMultiplier = 1, float duration = 0.3f)
        {
            if (transform.parent == parent) return;
            
            transform.SetParent(parent);
            StopAllCoroutines();
            
            Vector3 startLocalPosition = transform.localPosition;
            Quaternion startLocalRotation = transform.localRotation;
            while (gameObject && !gameObject.activeInHierarchy) await Task.Delay(100);
            
            //Game objects get destroyed while doing the await most commonly.
            
            if(!gameObject) return;
            
            // The object may have been destroyed during the wait, so this is checked again before
            // the coroutine starts.
            StartCoroutine(Coroutines.AsynchronousLerpValue
            (
                lerp =>
                {
                    transform.localPosition = Vector3.Lerp(startLocalPosition, Vector3.zero, lerp) + 
                                              yMultiplier * yLocalPositionWhileMoving.Evaluate(lerp) * Vector3.up;
                    transform.localRotation = Quaternion.Lerp(startLocalRotation, Quaternion.identity, lerp);
                }, 
                0f, 1f, duration,
                MappingFunctionType.EASE_OUT
            ));
        }

        private void MoveToCustomer()
        {
            // If the basket has no socket for this article, it retries once the basket exists, or
            // if the basket already exists it flies into it and shrinks to zero over 0.3 s.
            ArticleSocket socket = CustomerInStore.GetArticleSocketInBasketFor(this);

            if (!socket)
            {
                if (!CustomerInStore.GetBasket())
                {
                    CustomerInStore.RunAfterBasketInitialization(MoveToCustomer);
                }
                else
                {
                    AnimateMovementToNewParent(CustomerInStore.GetBasket().transform, yMultiplier: 1);
                    Scale(0, 0, 0.3f);
                }
                return;
            }
            
            AnimateMovementToNewParent(socket.transform, yMultiplier: 1);
            Scale(1f, 0, 0.1f);
        }

        private void MoveToCashRegister()
        {
            // The collider is enabled again so the article can be hit while it lies on the
            // register.
            GetComponentInChildren<Collider>().enabled = true;
            
            if (CashRegisterInStore.ShouldUsePhysicsForArticles())
            {
                // An existing Rigidbody means the article is already placed with physics, so it is
                // not placed again.
                if (gameObject.TryGetComponent(out Rigidbody _)) return;
                
                //presetPosition
                Transform slot = GetNextAvailableSlot();

                // Detached to world space at a randomly chosen slot, so the physics engine moves
                // it freely.
                transform.SetParent(null);
                transform.position = slot.position;
                transform.localScale = Vector3.one;

                // Unity needs mesh colliders to be convex when they belong to a non-kinematic
                // Rigidbody.
                Collider[] colliders = GetComponentsInChildren<MeshCollider>();
                foreach (Collider coll in colliders)
                {
                    ((MeshCollider)coll).convex = true;
                }
                
                //Change layer recursively
                gameObject.SetLayerRecursive("Article");

                //Add rigidbody at last
                Rigidbody rigid = gameObject.AddComponent<Rigidbody>();
                // Continuous dynamic detection helps small fast objects avoid passing through the
                // belt.
                rigid.collisionDetectionMode = CollisionDetectionMode.ContinuousDynamic;
                
                SoundAccess.GetInstance().PlayOneShot("/SFX/Shop/Article/Place On Conveyor Belt", transform.position);
                StartCoroutine(Coroutines.InvokeAction(() =>
                {
                    SoundAccess.GetInstance().PlayOneShot("/SFX/Shop/Article/Place On Conveyor Belt With Physics", transform.position);
                }, 0.3f));
                
                //add random forces
                Vector3 shootDirection = UnityEngine.Random.insideUnitSphere;
                // The absolute y keeps the random push from pointing downward; a force of 100 is
                // applied along the unit direction.
                shootDirection.y = Mathf.Abs(shootDirection.y);
                rigid.AddForce(shootDirection.normalized * 100f);
            }
            else
            {
                // Without physics the article takes the first empty slot; if every slot is
                // occupied it stays where it is.
                foreach (Transform slot in CashRegisterInStore.articleSlots)
                {
                    if (slot.childCount != 0) continue; //Occupied.
                    SoundAccess.GetInstance().PlayOneShot("/SFX/Shop/Article/Place On Conveyor Belt", transform.position);
                    AnimateMovementToNewParent(slot, yMultiplier: 1);
                    Scale(1f, 0, 0.1f);
                    break; //Done. We found a free slot.
                }
                return;
            }
        }

        private Transform GetNextAvailableSlot()
        {
            int slots = CashRegisterInStore.articleSlots.Count;
            
            // With one slot there is nothing to vary, so it is returned directly.
            if (slots <= 1) return CashRegisterInStore.articleSlots[0];
            
            //Get all available slot indices
            List<int> allAvailableSlots = new List<int>();
            // Leaves out the last used index: with 3 slots and last index 1, the pick is made from
            // {0, 2}.
            for (int i = 0; i < slots; i++)
            {
                if (i == lastUsedSlotIndex) continue;
                allAvailableSlots.Add(i);
            }
            
            //Get a random slot
            int random = allAvailableSlots[UnityEngine.Random.Range(0, allAvailableSlots.Count)];
            lastUsedSlotIndex = random;
            
            //return the random slot
            return CashRegisterInStore.articleSlots[random];
        }

        private void MoveToBag()
        {
            // Duration is distance / 3, clamped to 0.2–1 s: 1.5 m gives 0.5 s, and 0.3 m gives
            // 0.1, which is raised to 0.2.
            float duration = Vector3.Distance(transform.position, BagInStore.transform.position) / 3;
            duration = Mathf.Clamp(duration, 0.2f, 1f);
            
            AnimateMovementToNewParent(BagInStore.transform, 0, duration: duration);
            SoundAccess.GetInstance().PlayOneShot("/SFX/Shop/Cash Register/Scan Article", transform.position);
            
            // Shrinking starts at 70% of the move and lasts 30% of it, so it ends as the move
            // ends: for 0.5 s, a 0.35 s delay and 0.15 s of shrinking.
            Scale(0, 0.7f * duration, 0.3f * duration);
            GetComponentInChildren<Collider>().enabled = false;
        }

        /// <summary>
        /// The outline is added on first need. The flag is reset each frame, so callers must call
        /// ActivateOutlineForThisFrame every frame to keep it visible.
        /// </summary>
        private void LateUpdate()
        {
            if (_outlineActive && !_outline)
            {
                _outline = gameObject.AddComponent<Outline>();
                _outline.OutlineWidth = 4;
                _outline.OutlineColor = Color.green;
            }

            if (_outline)
            {
                _outline.enabled = _outlineActive;
            }
            _outlineActive = false;
        }

        public void ActivateOutlineForThisFrame()
        {
            _outlineActive = true;
        }
        
        /// <returns>True => was already visible to customer</returns>
        public bool HasBeenScanned()
        {
            // The Unity object converts to bool, so any set bag counts as scanned.
            return BagInStore;
        }
        
        /// <summary>
        /// When several references are set, the order here decides: bag, then cash register,
        /// click-and-collect box, customer and article box.
        /// </summary>
        public void OnVisualAssignmentChanged()
        {
            if (BagInStore)
            {
                MoveToBag();
                return;
            }

            if (CashRegisterInStore)
            {
                MoveToCashRegister();
                return;
            }

            if (ClickAndCollectBoxInStore)
            {
                MoveToClickAndCollectBox();
                return;
            }
            
            if (CustomerInStore)
            {
                MoveToCustomer();
                return;
            }

            if (ArticleBoxInStore)
            {
                MoveToArticleBox();
            }
        }

        #region Assign Logic

        /// <summary>
        /// Only the authority assigns, and the networked changes then reach every peer through
        /// OnChangedRender.
        /// </summary>
        public void AssignArticleBox(ArticleBoxInStore articleBoxInStore, int slot)
        {
            if (!HasStateAuthority) return;
            ArticleBoxInStore = articleBoxInStore;
            PositionInArticleBox = slot;
            
            ClickAndCollectBoxInStore = null;
            CustomerInStore = null;
            CashRegisterInStore = null;
            BagInStore = null;
        }
        
        /// <summary>
        /// The shelf compartment itself isn't stored; clearing every reference leaves the placement
        /// to the caller.
        /// </summary>
        public void AssignShelfCompartment()
        {
            if (!HasStateAuthority) return;
            ArticleBoxInStore = null;
            ClickAndCollectBoxInStore = null;
            CustomerInStore = null;
            CashRegisterInStore = null;
            BagInStore = null;
        }

        public void AssignCustomer(CustomerInStore customerInStore)
        {
            if (!HasStateAuthority) return;
            // The price is fixed at pickup, so later price changes don't affect this article.
            PriceAtPickUp = Pricing.Instance.GetPriceFor(ArticleByteId);
            
            ArticleBoxInStore = null;
            ClickAndCollectBoxInStore = null;
            CustomerInStore = customerInStore;
            CashRegisterInStore = null;
            BagInStore = null;
        }
        
        public void AssignCashRegister(CashRegisterInStore cashRegisterInStore)
        {
            if (!HasStateAuthority) return;
            ArticleBoxInStore = null;
            ClickAndCollectBoxInStore = null;
            CustomerInStore = null;
            CashRegisterInStore = cashRegisterInStore;
            BagInStore = null;
        }
        
        public void AssignBag(BagInStore bagInStore)
        {
            if (!HasStateAuthority) return;
            ArticleBoxInStore = null;
            ClickAndCollectBoxInStore = null;
            CustomerInStore = null;
            CashRegisterInStore = null;
            BagInStore = bagInStore;
        }

        #endregion

    }
}
