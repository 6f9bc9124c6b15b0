using UnityEngine;

namespace JaldaLor.ShopSimulatorModding.License
{
    public class License : ScriptableObject
    {
    }
}
