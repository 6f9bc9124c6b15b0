/*
 * Gives a brand decal its own copy of the material for its style, tinted white, black, the store's
 * accent color, or black or white contrasting with that accent. Setup is lazy:
 * InitializeIfNecessary fetches the sibling ApplyBrandDecal and DecalProjector once and applies
 * the colors. It is reached from in-store initialization, from TriggerInstant and from each accent
 * color change. The copied material is destroyed together with the component.
 */
using _scripts._by_scene._store._common;
using JaldaLor.ShopSimulatorModding.Brand;
using UnityEngine;
using UnityEngine.Rendering.Universal;
using Zenject;

namespace _scripts._by_scene._store._brand
{
    public class ApplyBrandDecalInStore : MonoBehaviourInStore
    {
        private const string ColorOfMaterial = "_Base_Color";

        [Inject]
        private SignalBus _signalBus;

        private ApplyBrandDecal _applyBrandDecal;
        private DecalProjector _decalProjector;
        private Material _material;
        
        private void InitializeIfNecessary()
        {
            // A set ApplyBrandDecal reference marks setup as already done.
            if (_applyBrandDecal)
            {
                return;
            }

            _applyBrandDecal = GetComponent<ApplyBrandDecal>();
            _decalProjector = GetComponent<DecalProjector>();

            UpdateColors();
        }
        
        private void UpdateColors()
        {
            if (!_decalProjector)
            {
                return;
            }

            if (!_material)
            {
                // Copying keeps this decal's tint off the shared material held by
                // BrandDecalMaterials.
                _material = new Material(BrandDecalMaterials.Instance!.GetMaterialForStyle(_applyBrandDecal.GetBrandDecalStyle()));
            }
            _material.SetColor(ColorOfMaterial, DetermineColor());
            _decalProjector.material = _material;
        }

        protected override void OnInitializeInStore()
        {
            _signalBus.Subscribe<AccentColorChangedSignal>(OnAccentColorChanged);
            InitializeIfNecessary();
        }

        private void OnAccentColorChanged()
        {
            InitializeIfNecessary();

            UpdateColors();
        }

        private Color DetermineColor()
        {
            switch (_applyBrandDecal.GetBrandDecalColor())
            {
                case BrandDecalColor.White:
                    return Color.white;
                case BrandDecalColor.Black:
                    return Color.black;
                case BrandDecalColor.Accent:
                    return BrandInStore.Instance!.GetAccentColor();
                case BrandDecalColor.Contrast:
                    return GetContrastColor(BrandInStore.Instance!.GetAccentColor());
                case BrandDecalColor.Undefined:
                default:
                    return Color.black;
            }
        }

        public static Color GetContrastColor(Color color)
        {
            // Converts each sRGB channel to linear before weighting the channels into relative
            // luminance.
            float r = CalculateLuminance(color.r);
            float g = CalculateLuminance(color.g);
            float b = CalculateLuminance(color.b);

            float luminance = 0.2126f * r + 0.7152f * g + 0.0722f * b;

            // Black is chosen above 0.179 luminance. For example, red (1,0,0) gives 0.2126 and
            // picks black, blue (0,0,1) gives 0.0722 and picks white, and mid-gray 0.5 gives about
            // 0.214 and picks black.
            if (luminance > 0.179f)
            {
                return Color.black;
            }

            return Color.white;
        }
        
        private static float CalculateLuminance(float rgb)
        {
            if (rgb <= 0.04045f)   // Threshold check for gamma correction
                return rgb / 12.92f; // Linear transformation
            else
                return Mathf.Pow((rgb + 0.055f) / 1.055f, 2.4f);
        }

        private void OnDestroy()
        {
            if (_material)
            {
                Destroy(_material);
            }
            
            // The null-conditional covers a _signalBus that was never injected. TryUnsubscribe is
            // used because the subscription only exists after OnInitializeInStore has run.
            _signalBus?.TryUnsubscribe<AccentColorChangedSignal>(OnAccentColorChanged);
        }

        /// <summary>
        /// Lets SetUpDecalsForContent apply the decal right after adding the component, without
        /// waiting for in-store initialization.
        /// </summary>
        public void TriggerInstant()
        {
            InitializeIfNecessary();
        }
    }
}
