/*
 * Keeps a manually rendered brand camera in sync with the shop's branding. Start subscribes to the
 * logo and shop name signals and renders once. Each signal then updates either the text or the
 * icon's _MainTex through a property block, and renders the camera again.
 */
using TMPro;
using UnityEngine;
using Zenject;

namespace _scripts._by_scene._store._brand
{
    public class SetIconAndTextOnBrandCamera : MonoBehaviour
    {
        private const string MainTex = "_MainTex";

        [SerializeField]
        private TMP_Text text;

        [Inject]
        private SignalBus _signalBus;

        [SerializeField]
        private Renderer iconRenderer;
        private Camera _camera;

        private void Start()
        {
            _signalBus.Subscribe<LogoChangedSignal>(OnLogoChangedSignal);
            _signalBus.Subscribe<ShopNameChangedSignal>(OnShopNameChangedSignal);

            _camera = GetComponent<Camera>();
            // Camera.Render draws one frame on demand, so the output only changes when these
            // handlers call it.
            _camera.Render();
        }

        private void OnShopNameChangedSignal()
        {
            text.text = BrandInStore.Instance!.GetShopName();

            _camera.Render();
        }

        private void OnLogoChangedSignal()
        {
            MaterialPropertyBlock materialPropertyBlock = new ();
            materialPropertyBlock.SetTexture(MainTex, BrandInStore.Instance!.GetLogo().sprite.texture);
            iconRenderer.SetPropertyBlock(materialPropertyBlock);
            _camera.Render();
        }
    }
}
