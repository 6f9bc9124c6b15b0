/*
 * Creates the Anzu Unity host object and, for the Supermarket sub-brand only, ties the SDK to this
 * component's lifecycle. Enabling initializes the SDK after uninitializing any earlier session,
 * and disabling uninitializes it. The settings asset is chosen by platform and build type. A
 * consent change either repeats the normal initialization or restarts the SDK with settings that
 * only set the log level to Error.
 */
using _scripts._sub_brand;
using anzu;
using UnityEngine;

namespace _scripts._by_scene._store._advertisement
{
    public class AnzuLifecycle : MonoBehaviour
    {
        [Header("Windows")] public AppSettings appSettingsSupermarketDevelopment;
        public AppSettings appSettingsSupermarketProduction;
        [Header("PS5")] public AppSettings appSettingsSupermarketDevelopmentPs5;
        public AppSettings appSettingsSupermarketProductionPs5;

        private void Awake()
        {
            // Runs on every Awake regardless of sub-brand, so each instance of this component
            // creates its own host object.
            GameObject anzuUnity = new GameObject("Anzu Unity");
            anzuUnity.AddComponent<AnzuUnity>();
        }

        private void OnEnable()
        {
            if (SubBrandProvider.SubBrand != SubBrand.Supermarket)
            {
                return;
            }

            if (AnzuCore.State != SDKState.NotInitialized)
            {
                AnzuCore.Uninitialize();
            }

            AnzuCore.Initialize(DetermineAppSettings());
        }

        /// <summary>
        /// On PS5 a debug build picks the development settings; elsewhere only the editor does, so
        /// every non-editor build uses production. The chosen asset gets its AppIdentifier set
        /// before it is returned, and an unassigned field returns null unchanged.
        /// </summary>
        private AppSettings DetermineAppSettings()
        {
            AppSettings appSettings;
            if (Application.platform == RuntimePlatform.PS5)
            {
                appSettings = Debug.isDebugBuild ? appSettingsSupermarketDevelopmentPs5 : appSettingsSupermarketProductionPs5;
            }
            else
            {
                appSettings = Application.isEditor ? appSettingsSupermarketDevelopment : appSettingsSupermarketProduction;
            }

            if (appSettings != null)
            {
                appSettings.AppIdentifier = SubBrandProvider.SubBrand == SubBrand.Supermarket
                    ? "com.example.shop-simulator-supermarket"
                    : "com.example.shop-simulator-pet-shop";
            }

            return appSettings;
        }

        private void OnDisable()
        {
            if (SubBrandProvider.SubBrand != SubBrand.Supermarket)
            {
                return;
            }

            AnzuCore.Uninitialize();
        }

        /// <summary>
        /// With consent, the regular OnEnable path runs, including its sub-brand check.
        /// </summary>
        public void ReInitializeAfterGdprConsentChange(bool hasConsent)
        {
            if (hasConsent)
            {
                OnEnable();
                return;
            }

            if (SubBrandProvider.SubBrand != SubBrand.Supermarket)
            {
                return;
            }

            if (AnzuCore.State != SDKState.NotInitialized)
            {
                AnzuCore.Uninitialize();
            }

            AnzuCore.Initialize(new AppSettings { LogLevel = AnzuLogLevel.Error });
        }
    }
}
