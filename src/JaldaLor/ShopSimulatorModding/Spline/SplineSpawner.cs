using UnityEngine;

namespace JaldaLor.ShopSimulatorModding.Spline
{
    public class SplineSpawner : MonoBehaviour
    {
    }
}
