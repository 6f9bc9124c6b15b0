using UnityEngine;

namespace JaldaLor.ShopSimulatorModding.Cash_Register.Change
{
    public class Change : MonoBehaviour
    {
    }
}
