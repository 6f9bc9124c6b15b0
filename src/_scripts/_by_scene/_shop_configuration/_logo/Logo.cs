/*
 * One selectable logo tile. Apply stores a ShopLogo and shows its sprite. Selection happens on
 * click only, not on hover, and pushes the logo to the shared LogoPreview.
 */
using _scripts._by_scene._shop_configuration._logo;
using Produktivkeller.SimpleUiKit.Core.Select;
using UnityEngine;
using UnityEngine.Serialization;
using UnityEngine.UI;
using Zenject;

namespace _scripts._by_scene._shop_configuration._logo
{
    public class Logo : Selectable
    {
        [FormerlySerializedAs("i")] [SerializeField] private Image image;

        [Inject] private LogoPreview _logoPreview;

        private ShopLogo _shopLogo;

        public void Apply(ShopLogo shopLogo)
        {
            _shopLogo = shopLogo;
            image.sprite = _shopLogo.sprite;
        }

        protected override bool SelectOnHover()
        {
            return false;
        }

        protected override bool SelectOnClick()
        {
            return true;
        }

        protected override void OnSelect()
        {
            _logoPreview.Apply(_shopLogo);
        }
    }
}
