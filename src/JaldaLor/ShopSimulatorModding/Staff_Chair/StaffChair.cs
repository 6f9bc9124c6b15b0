/*
 * An empty MonoBehaviour; the component type is its only content.
 */
using UnityEngine;

namespace JaldaLor.ShopSimulatorModding.Staff_Chair
{
    public class StaffChair : MonoBehaviour
    {
    }
}
