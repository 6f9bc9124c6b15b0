using UnityEngine;

namespace JaldaLor.ShopSimulatorModding.Cash_Register.Change
{
    public class ChangeCurrency : MonoBehaviour
    {
    }
}
