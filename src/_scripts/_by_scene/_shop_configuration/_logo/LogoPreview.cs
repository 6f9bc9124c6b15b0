/*
 * Shows the selected logo, hidden until the first Apply, and supplies the logo id that gets
 * persisted. GetLogoId expects Apply to have run first.
 */
using UnityEngine;
using UnityEngine.UI;

namespace _scripts._by_scene._shop_configuration._logo
{
    public class LogoPreview : MonoBehaviour
    {
        [SerializeField] private Image image;

        private ShopLogo _shopLogo;

        private void Start()
        {
            image.enabled = false;
        }

        public void Apply(ShopLogo shopLogo)
        {
             _shopLogo = shopLogo;

             image.enabled = true;
             image.sprite = _shopLogo.sprite;
        }

        public string GetLogoId()
        {
            return _shopLogo.id;
        }
    }
}
