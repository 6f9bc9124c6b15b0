using UnityEngine;

namespace JaldaLor.ShopSimulatorModding.Cash_Register.Change
{
    public class ChangeDrawer : MonoBehaviour
    {
    }
}
