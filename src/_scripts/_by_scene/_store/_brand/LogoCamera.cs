/*
 * Shows the current shop name and logo on a child text and a child renderer. Both are refreshed
 * once right after subscribing and again whenever LogoChangedSignal or ShopNameChangedSignal
 * fires.
 */
using _scripts._by_scene._store._common;
using TMPro;
using UnityEngine;
using Zenject;

namespace _scripts._by_scene._store._brand
{
    public class LogoCamera : MonoBehaviourInStore
    {
        private const string MainTex = "_MainTex";

        [Inject]
        private SignalBus _signalBus;
        
        private TMP_Text _text;
        private Renderer _renderer;

        protected override void OnInitializeInStore()
        {
            _renderer = GetComponentInChildren<Renderer>();
            _text = GetComponentInChildren<TMP_Text>();
            
            _signalBus.Subscribe<LogoChangedSignal>(OnLogoChanged);
            _signalBus.Subscribe<ShopNameChangedSignal>(OnShopNameChanged);

            UpdateVisual();
        }
        
        private void OnShopNameChanged(ShopNameChangedSignal shopNameChangedSignal)
        {
            UpdateVisual();
        }

        private void OnLogoChanged(LogoChangedSignal logoChangedSignal)
        {
            UpdateVisual();
        }

        private void UpdateVisual()
        {
            // Without a child renderer nothing is updated, not even the text.
            if (!_renderer)
            {
                return;
            }
            
            _text.text = BrandInStore.Instance!.GetShopName();

            // A property block overrides _MainTex on this renderer only, without creating a
            // material instance.
            MaterialPropertyBlock materialPropertyBlock = new ();
            materialPropertyBlock.SetTexture(MainTex, BrandInStore.Instance!.GetLogo().sprite.texture);
            
            _renderer.SetPropertyBlock(materialPropertyBlock);
        }
    }
}
