using UnityEngine;

namespace _scripts._by_scene._store._brand
{
    /// <summary>
    /// The brand decal's contrast colour (black or white) as an extension on a colour.
    /// </summary>
    public static class ColorExtensions
    {
        public static Color GetContrastColor(this Color color)
        {
            return ApplyBrandDecalInStore.GetContrastColor(color);
        }
    }
}
