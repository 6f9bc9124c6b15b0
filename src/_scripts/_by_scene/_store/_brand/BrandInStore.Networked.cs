using Fusion;
using UnityEngine;

namespace _scripts._by_scene._store._brand
{
    /// <summary>
    /// The store's brand as every peer sees it: accent colour, shop name and logo id. A change
    /// fires the matching signal.
    /// </summary>
    public partial class BrandInStore
    {
        [Networked, OnChangedRender(nameof(OnColorChanged))]
        public Color Color { get; set; }

        [Networked, OnChangedRender(nameof(OnShopNameChanged))]
        public NetworkString<_32> ShopName { get; set; }

        [Networked, OnChangedRender(nameof(OnLogoIdChanged))]
        public NetworkString<_64> LogoId { get; set; }
    }
}
