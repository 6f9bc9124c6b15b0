/*
 * A marker component with no fields or methods; only its type sets it apart.
 */
using UnityEngine;

namespace JaldaLor.ShopSimulatorModding.Cash_Register
{
    public class CashRegisterSitPosition : MonoBehaviour
    {
    }
}
