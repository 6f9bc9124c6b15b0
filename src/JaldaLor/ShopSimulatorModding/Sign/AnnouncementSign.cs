/*
 * An empty MonoBehaviour with no fields and no methods.
 */
using UnityEngine;

namespace JaldaLor.ShopSimulatorModding.Sign
{
    public class AnnouncementSign : MonoBehaviour
    {
    }
}
