/*
 * Finds the scene objects that quest pointers should aim at and hands them to Pointers. Each
 * public PointAt method passes a search lambda to PointAtTransform. That method runs the search
 * once, at call time, and starts pointing at scale 0.7 only when a transform comes back. A failed
 * search changes no pointer. The found transform stays the target from then on, so later scene
 * changes are not picked up until a PointAt method is called again. Other code reaches this class
 * through the static Instance, which is assigned during in-store initialization.
 */
using System.Linq;
using _scripts._by_scene._store._article;
using _scripts._by_scene._store._cash_register;
using _scripts._by_scene._store._common;
using _scripts._by_scene._store._desk;
using _scripts._by_scene._store._entry_sign;
using _scripts._by_scene._store._delivery._article_box;
using _scripts._by_scene._store._shelf;
using UnityEngine;
using Zenject;

namespace _scripts._by_scene._store._quest._pointers
{
    public class WorldSpacePointerTargets : MonoBehaviourInStore
    {
        [Inject] private Pointers pointers;
        
        /// <summary>
        /// This is the only place Instance is assigned, so it stays null until this object has been
        /// initialized in the store.
        /// </summary>
        public static WorldSpacePointerTargets Instance { get; private set; }
        
        protected override void OnInitializeInStore()
        {
            Instance = this;
        }

        public void PointAtDesk(PointerContext pointerContext)
        {
            PointAtTransform(pointerContext, () =>
            {
                // Aims at the desk's DeskInteractionCollider child, searched among inactive
                // children too, rather than at the desk root. Returns null if either the desk or
                // the child is missing.
                DeskInStore desk = FindObjectOfType<DeskInStore>();
                return desk != null ? desk.GetComponentInChildren<JaldaLor.ShopSimulatorModding.Desk.DeskInteractionCollider>(true)?.transform : null;
            });
        }
        
        public void PointAtEntrySign(PointerContext pointerContext)
        {
            PointAtTransform(pointerContext, () =>
            {
                EntrySign entrySign = EntrySign.Instance;
                return entrySign != null ? entrySign.transform : null;
            });
        }
        
        public void PointAtShelfCompartmentForQuest(PointerContext pointerContext)
        {
            PointAtTransform(pointerContext, () =>
            {
                var articleBoxes = FindObjectsOfType<ArticleBoxInStore>().ToList();
                var shelfCompartments = FindObjectsOfType<ShelfCompartmentInStore>().ToList();
                
                // If the local player carries no filled box, this stays empty. In that case only
                // compartments whose own article id is null or empty qualify below.
                string articleStringIdOnArticleBox = "";
                foreach (var articleBox in articleBoxes)
                {
                    if (articleBox.ArticleInStoreList.Count > 0)
                    {
                        var articleBoxCarryActivity = articleBox.GetComponentInChildren<ArticleBoxCarryActivity>();
                        // Only the first filled box carried by the local player counts. Boxes
                        // carried by other players are skipped.
                        if (articleBoxCarryActivity != null && articleBoxCarryActivity.IsLocalPlayer())
                        {
                            articleStringIdOnArticleBox = articleBox.ArticleByteId.ToArticleStringId();
                            break;
                        }
                    }
                }

                foreach (var shelfCompartment in shelfCompartments)
                {
                    string articleStringIdOnCompartment = shelfCompartment.ArticleByteId.ToArticleStringId();
                    
                    // Returns the first compartment, in FindObjectsOfType order, that is either
                    // empty or holds the carried article. An empty compartment found before a
                    // matching one wins.
                    if (string.IsNullOrEmpty(articleStringIdOnCompartment) || articleStringIdOnCompartment == articleStringIdOnArticleBox)
                    {
                        return shelfCompartment.transform;
                    }
                }

                return null;
            });
        }
        
        public void PointAtFilledArticleBoxInStore(PointerContext pointerContext)
        {
            PointAtTransform(pointerContext, () =>
            {
                var articleBoxes = FindObjectsOfType<ArticleBoxInStore>().ToList();

                foreach (var articleBox in articleBoxes)
                {
                    if (articleBox.ArticleInStoreList.Count > 0)
                    {
                        // Points at the box's first MeshRenderer child, inactive ones included,
                        // instead of the box root. Filled boxes without a renderer are skipped.
                        MeshRenderer childMeshRenderer = articleBox.GetComponentInChildren<MeshRenderer>(true); 
                        
                        if (childMeshRenderer != null)
                        {
                            return childMeshRenderer.transform;
                        }
                    }
                }

                return null;
            });
        }
        
        public void PointAtPriceLabel(PointerContext pointerContext)
        {
            PointAtTransform(pointerContext, () =>
            {
                PriceLabelInStore priceLabel = FindObjectOfType<PriceLabelInStore>();
                return priceLabel != null ? priceLabel.transform : null;
            });
        }
        
        public void PointAtCashRegister(PointerContext pointerContext)
        {
            PointAtTransform(pointerContext, () =>
            {
                var cashRegister = FindObjectOfType<CashRegisterInStore>();
                return cashRegister != null ? cashRegister.transform : null;
            });
        }

        private void PointAtTransform(PointerContext pointerContext, System.Func<Transform> findTransform)
        {
            // The search runs only here. After that the pointer follows the returned transform's
            // position every frame.
            Transform target = findTransform();
            if (target != null)
            {
                // Every world-space target uses scale 0.7 and the default colour, which leaves the
                // pointer's colours unchanged.
                pointers.StartPointing(pointerContext, target, 0.7f);
            }
        }
        
        public void StopPointing(PointerContext pointerContext)
        {
            pointers.StopPointing(pointerContext);
        }
    }
}
