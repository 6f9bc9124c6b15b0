/*
 * Instantiates a money popup prefab at a world position and turns it to face against the given
 * forward direction. It then passes the popup the amount to show and starts its animation. Popups
 * can optionally be muted or made to face the camera.
 */
using _scripts._by_scene._store._common;
using Produktivkeller.SimpleUiKit.Core.World_Space_Pop_Up;
using UnityEngine;
using Zenject;

namespace _scripts._by_scene._store._money
{
    public class MoneyPopupSpawner : MonoBehaviourInStore
    {
        /// <summary>
        /// Assigned when the store initializes; null before that.
        /// </summary>
        public static MoneyPopupSpawner Instance { get; private set; }

        [SerializeField] private GameObject worldSpacePopupPrefab;
        [Inject] private DiContainer _diContainer;
    
        protected override void OnInitializeInStore()
        {
            Instance = this;
        }

        public void Spawn(Vector3 position, Vector3 forward, int centsPerConvincedCustomer,
            bool makeWorldSpaceUiLookAtCamera = false, float scaleMultiplier = 1f, bool mute = false)
        {
            if (worldSpacePopupPrefab == null) return;
            GameObject popupObj = Instantiate(worldSpacePopupPrefab, position, Quaternion.identity);
            popupObj.transform.forward = -forward;
            popupObj.transform.localScale *= scaleMultiplier;
            MoneyPopup popup = popupObj.GetComponent<MoneyPopup>();
            if (mute)
            {
                popup.MuteSound();
            }
            if (makeWorldSpaceUiLookAtCamera)
            {
                popupObj.AddComponent<MakeWorldSpaceUiLookAtCamera>();
                // The component is added after instantiation, so the object is injected here to
                // fill that component's dependencies.
                _diContainer.InjectGameObject(popupObj);
            }
            if (popup != null)
            {
                popup.SetPopupText(centsPerConvincedCustomer);
                popup.AnimateAndDestroy();
            }
        }
    }
}
