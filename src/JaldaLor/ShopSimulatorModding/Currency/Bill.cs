using UnityEngine;

namespace JaldaLor.ShopSimulatorModding.Currency
{
    public class Bill : MonoBehaviour
    {
        // The currency id, for example "euro" or "dollar".
        [SerializeField] private string id;

        public string GetId()
        {
            return id;
        }
    }
}
