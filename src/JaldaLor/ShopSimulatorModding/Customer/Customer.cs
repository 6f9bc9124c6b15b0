/*
 * Describes one customer type: an id, a male flag, an Age from Modular_Character, a speed
 * modifier, a chance to pay by card and a price tolerance in percent. Every getter returns its
 * field unchanged, and the fields are set only in the inspector.
 */
using JaldaLor.ShopSimulatorModding.Modular_Character;
using UnityEngine;

namespace JaldaLor.ShopSimulatorModding.Customer
{
    public class Customer : MonoBehaviour
    {
        [SerializeField] private string id;
        [SerializeField] private bool isMale;
        [SerializeField] private Age age;
        [SerializeField] private float speedModifier;
        [SerializeField] private float chanceForCardPayment;
        [SerializeField] private float priceToleranceInPercent;

        public string GetId()
        {
            return id;
        }

        public bool GetIsMale()
        {
            return isMale;
        }

        public Age GetAge()
        {
            return age;
        }

        public float GetSpeedModifier()
        {
            return speedModifier;
        }

        public float GetChanceForCardPayment()
        {
            return chanceForCardPayment;
        }

        /// <summary>
        /// Kept in percent, unlike chanceForCardPayment, whose name gives no unit.
        /// </summary>
        public float GetPriceToleranceInPercent()
        {
            return priceToleranceInPercent;
        }
    }
}
