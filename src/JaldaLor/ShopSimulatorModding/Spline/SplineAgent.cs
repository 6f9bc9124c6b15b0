using UnityEngine;

namespace JaldaLor.ShopSimulatorModding.Spline
{
    public class SplineAgent : MonoBehaviour
    {
    }
}
