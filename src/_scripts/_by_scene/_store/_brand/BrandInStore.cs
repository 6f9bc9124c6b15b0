/*
 * Networked store branding that holds the accent color, shop name and logo id, and exposes them to
 * other store code through the static Instance set in Spawned. OnInitializeInStore fires
 * AccentColorChangedSignal, LogoChangedSignal and ShopNameChangedSignal once, so listeners already
 * subscribed pick up the starting values. The desk update methods write the new value to the
 * networked member first and then to Persistence.
 */
using Fusion;
using Produktivkeller.SimpleTools.Scriptable_Objects;
using QFSW.QC;
using QFSW.QC.Actions;
using _scripts._by_scene._shop_configuration._logo;
using _scripts._by_scene._store._common;
using _scripts._save_system;
using UnityEngine;
using Zenject;

namespace _scripts._by_scene._store._brand
{
    public partial class BrandInStore : NetworkBehaviourInStore
    {
        /// <summary>
        /// Null until Spawned runs. Callers use it with the null-forgiving operator, which adds no
        /// runtime check.
        /// </summary>
        public static BrandInStore Instance;
        
        [Inject]
        private SignalBus _signalBus;
        
        [Inject]
        private Persistence _persistence;
        
        public override void Spawned()
        {
            Instance = this;
        }

        protected override void OnInitializeInStore()
        {
            OnColorChanged();
            OnLogoIdChanged();
            OnShopNameChanged();
        }

        private void OnLogoIdChanged()
        {
            _signalBus.Fire(new LogoChangedSignal());
        }

        private void OnColorChanged()
        {
            _signalBus.Fire(new AccentColorChangedSignal());
        }

        private void OnShopNameChanged()
        {
            _signalBus.Fire(new ShopNameChangedSignal());
        }

        public Color GetAccentColor()
        {
            return Color;
        }

        public string GetShopName()
        {
            return ShopName.Value;
        }

        public ShopLogo GetLogo()
        {
            // Resolves the stored logo id to a ShopLogo asset through ScriptableObjectProvider.
            return ScriptableObjectProvider.GetById<ShopLogo>(LogoId.Value);
        }

        public void UpdateColorAtDesk(Color color)
        {
            Color = color;
            
            // ReSharper disable once Unity.PerformanceCriticalCodeInvocation
            _persistence.SetColor(Color);
        }

        public void UpdateShopNameAtDesk(string shopName)
        {
            ShopName = shopName;
            
            // ReSharper disable once Unity.PerformanceCriticalCodeInvocation
            _persistence.SetShopName(shopName);
        }
    }
}
