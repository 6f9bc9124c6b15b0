/*
 * Shows only the GameObject mapped to the active sub brand and deactivates every other mapped one,
 * once on Start or again whenever ActivateElements is called.
 */
using Bewildered;
using UnityEngine;

namespace _scripts._sub_brand
{
    public class OnlyActiveForSubBrand : MonoBehaviour
    {
        [SerializeField] private UDictionary<SubBrand, GameObject> gameObjectsBySubBrand;
        
        private void Start()
        {
            ActivateElements(SubBrandProvider.SubBrand);
        }

        public void ActivateElements(SubBrand s)
        {
            foreach (var (subBrand, gameObj) in gameObjectsBySubBrand)
            {
                gameObj.SetActive(s == subBrand);
            }
        }
    }
}
