/*
 * The place CashRegister.GetPositionInQueue uses for queue index zero.
 */
using UnityEngine;

namespace JaldaLor.ShopSimulatorModding.Cash_Register
{
    public class FirstCustomerPosition : MonoBehaviour
    {

    }
}
