using UnityEngine;

namespace JaldaLor.ShopSimulatorModding.License
{
    public class LicenseCategories : ScriptableObject
    {
    }
}
