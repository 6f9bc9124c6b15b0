using UnityEngine;

namespace JaldaLor.ShopSimulatorModding.Entry_Sign
{
    public class EntrySignOutline : MonoBehaviour
    {
    }
}
