/*
 * Tints an object with the store brand's accent colour, and tints it again each time an
 * AccentColorChangedSignal is fired. Components are looked up lazily on the first refresh. A decal
 * projector gets its own copy of a colour-only material, and a renderer gets a property block on
 * the slot that ApplyAccentColor reports. When the object is destroyed, the copied material is
 * destroyed and the signal subscription is dropped.
 */
using _scripts._by_scene._store._common;
using Produktivkeller.SimpleCodePatterns.Singleton;
using JaldaLor.ShopSimulatorModding.Brand;
using UnityEngine;
using UnityEngine.Rendering.Universal;
using Zenject;

namespace _scripts._by_scene._store._brand
{
    public class AccentColorChangedSignal
    {
    }

    public class ApplyAccentColorInStore : MonoBehaviourInStore
    {
        [Inject] private SignalBus _signalBus;

        private ApplyAccentColor _applyAccentColor;
        private Renderer _renderer;
        private DecalProjector _decalProjector;
        private Material _material;

        private void InitializeIfNecessary()
        {
            // The lookup stops once an ApplyAccentColor is found. Without one, every refresh
            // repeats the three GetComponent calls and then exits in UpdateVisual.
            if (_applyAccentColor)
            {
                return;
            }
            
            _applyAccentColor = GetComponent<ApplyAccentColor>();
            _renderer = GetComponent<Renderer>();
            _decalProjector = GetComponent<DecalProjector>();
        }

        protected override void OnInitializeInStore()
        {
            _signalBus.Subscribe<AccentColorChangedSignal>(OnAccentColorChanged);

            UpdateVisual();
        }

        private void OnAccentColorChanged(AccentColorChangedSignal accentColorChangedSignal)
        {
            UpdateVisual();
        }

        private void UpdateVisual()
        {
            InitializeIfNecessary();

            if (!_applyAccentColor)
            {
                return;
            }

            if (_decalProjector)
            {
                // The material is copied only once and kept, so later colour changes only update
                // that copy instead of creating new instances.
                if (!_material)
                {
                    _material = new Material(SingletonMonoBehaviour<BrandDecalMaterials>.Instance.GetColorOnlyMaterial());
                    _decalProjector.material = _material;
                }
                _material.SetColor("_Base_Color", BrandInStore.Instance.GetAccentColor());
            }
            
            if (_renderer)
            {
                // A property block sets the colour on this renderer's chosen slot only, so the
                // shared material asset is left unchanged.
                var materialPropertyBlock = new MaterialPropertyBlock();
                materialPropertyBlock.SetColor("_BaseColor", BrandInStore.Instance.GetAccentColor());
                _renderer.SetPropertyBlock(materialPropertyBlock, _applyAccentColor.GetMaterialSlot());
            }
        }

        public void TriggerInstant()
        {
            UpdateVisual();
        }

        private void OnDestroy()
        {
            if (_material)
            {
                Destroy(_material);
            }

            _signalBus?.TryUnsubscribe<AccentColorChangedSignal>(OnAccentColorChanged);
        }
    }
}
