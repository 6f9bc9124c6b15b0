using UnityEngine;

namespace JaldaLor.ShopSimulatorModding.Entry_Sign
{
    public class EntrySignOutline : MonoBehaviour
    {
        // The outline's BoxCollider gives the shape of the sign's interaction collider.
        public static implicit operator BoxCollider(EntrySignOutline entrySignOutline)
        {
            return entrySignOutline ? entrySignOutline.GetComponent<BoxCollider>() : null;
        }
    }
}
