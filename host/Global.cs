using System;
using System.Collections.Generic;
using _modules._simple_fusion._scripts._settings._multi_player_region;
using _porting._scripts._simple_localization;
using _scripts._by_scene._common;
using _scripts._by_scene._common._debug;
using _scripts._by_scene._store._debug;
using _scripts._by_scene._common._installer;
using _scripts._by_scene._common._menu;
using _scripts._by_scene._store._advertisement;
using _scripts._custom_settings._ad_consent;
using _scripts._custom_settings._cash_register_camera_speed;
using _scripts._custom_settings._cash_register_fov;
using _scripts._custom_settings._currency;
using _scripts._by_scene._shop_configuration._logo;
using _scripts._custom_settings._installer;
using _scripts._save_system;
using Produktivkeller.SimpleSaveSystem.Lifecycle;
using Produktivkeller.SimpleTools.Scriptable_Objects;
using Produktivkeller.SimpleUiKit.Core.Menu;
using Produktivkeller.SimpleUiKit.Core.Menu._scripts._main_menu;
using Produktivkeller.SimpleUiKit.Core.Notifications;
using Produktivkeller.SimpleUiKit.Core.Settings;
using Produktivkeller.SimpleUiKit.Core.Settings.Common_Settings.Controller_Speed;
using Produktivkeller.SimpleUiKit.Core.Settings.Common_Settings.Mouse_Speed;
using Produktivkeller.SimpleUiKit.Responsive_Design;
using Produktivkeller.SimpleLocalization.Unity.Core;
using Produktivkeller.SimpleUiKit.Core.Loading_Screen;
using QFSW.QC;
using Tayx.Graphy;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace Host
{
    /// <summary>
    /// The project context: the global installers and the objects kept across every scene (the
    /// common UI: console, notifications, the in-game menu with its settings, and the settings' state).
    /// </summary>
    internal static class Global
    {
        /// <summary>
        /// The installers of the project context, as types.
        /// </summary>
        public static readonly Type[] Installers =
        {
            typeof(HostInstaller), typeof(ConsoleCompatibleSimpleSaveSystemInstaller), typeof(CustomSettingsInstaller),
            typeof(CommonInstaller)
        };

        public static void Build(GameObject context)
        {
            // The placeholder logos are made first, before any object of the context is built.
            ShopLogos();
            Transform root = context.transform;
            Host.Build.Add<QuantumConsole>("Quantum Console", root);
            // The three debug objects are built in the argument list and are children of root, not
            // of "Debug Features". Each Add returns its component, which becomes the named field
            // of DisableDebugFeaturesInBuild.
            Host.Build.Add<DisableDebugFeaturesInBuild>("Debug Features", root,
                ("graphyManager", Host.Build.Add<GraphyManager>("Graphy", root)),
                ("graphyDebugger", Host.Build.Add<GraphyDebugger>("Graphy Debugger", root)),
                ("hideUiShortcut", Host.Build.Add<HideUiShortcut>("Hide Ui Shortcut", root)));
            Host.Build.Add<LoadingScreen>("Loading Screen", root);
            Host.Build.Add<LocalizationService>("Localization", root);
            Host.Build.Add<GenericSimpleLocalizationPersistence>("Localization Persistence", root);
            Host.Build.Add<UseSimplifiedChineseForChinese>("Use Simplified Chinese For Chinese", root);
            Host.Build.Add<Notifications>("Notifications", root);
            Host.Build.Add<TrackPlayTime>("Track Play Time", root);
            Host.Build.Add<OpenUrlOnQuitInDemo>("Open Url On Quit In Demo", root);
            Host.Build.Add<AnzuLifecycle>("Anzu", root, ("appSettingsSupermarketProduction", new anzu.AppSettings())); // the ad service's settings of the build
            Host.Build.Add<ResponsiveDesign>("Responsive Design", root);

            // An empty parent object that groups the components holding the settings' state.
            Transform settings = Host.Build.Object("Settings", root).transform;
            Host.Build.Add<MultiPlayerRegion>("Multi Player Region", settings, ("regionIds", new List<string> { "eu", "us", "asia" }));
            // The two lists are paired by index: "currency.euro" goes with CurrencyId.Euro and
            // "currency.dollar" with CurrencyId.Dollar. A new currency needs an entry in both
            // lists at the same position.
            Host.Build.Add<Currency>("Currency", settings,
                ("currencyNameKeys", new List<string> { "currency.euro", "currency.dollar" }),
                ("currencyIds", new List<CurrencyId> { CurrencyId.Euro, CurrencyId.Dollar }));
            Host.Build.Add<AdConsent>("Ad Consent", settings);
            Host.Build.Add<CashRegisterFov>("Cash Register Fov", settings);
            Host.Build.Add<CashRegisterCameraSpeed>("Cash Register Camera Speed", settings);
            Host.Build.Add<MouseSpeed>("Mouse Speed", settings);
            Host.Build.Add<ControllerSpeed>("Controller Speed", settings);

            // CanvasGroup and MenuCanvas are added when the menu object is created.
            Transform menu = Host.Build.Object("Menu", root, typeof(CanvasGroup), typeof(MenuCanvas)).transform;
            RoomNameInMenu roomName = Host.Build.Add<RoomNameInMenu>("Room Name", menu);
            // Both texts are children of the room name object and are assigned to its fields after
            // it exists.
            Host.Build.Set(roomName, ("roomNameText", Text("Room Name Text", roomName.transform)),
                ("regionText", Text("Region Text", roomName.transform)));
            Transform buttons = Host.Build.Object("Menu Buttons", menu, typeof(MenuButtons)).transform;
            // Global's Text takes no key and adds no LocalizedText, so these button labels are
            // shown exactly as written here.
            Text("Teleport", Host.Build.Object("Menu Button - Teleport", buttons, typeof(Button), typeof(TeleportMenuAction)).transform).text = "Teleport";
            Text("Main Menu", Host.Build.Object("Menu Button - Main Menu", buttons, typeof(Button), typeof(ToMainMenuAction)).transform).text = "Main menu";
            // The providers sit on the settings screen object, one for each settings component
            // built under "Settings" above except the mouse and controller speeds.
            Host.Build.Object("Settings Screen", menu, typeof(SettingsScreen),
                typeof(CurrencyProvider), typeof(CashRegisterFovProvider), typeof(CashRegisterCameraSpeedProvider),
                typeof(AdConsentProvider), typeof(MultiPlayerRegionProvider));
        }

        /// <summary>The logos a shop can choose (assets the game ships); their art is a blank placeholder.</summary>
        private static void ShopLogos()
        {
            foreach (string id in new[] { "clubs", "diamonds", "hearts", "spades" })
            {
                // An id the provider already resolves keeps its asset. Only the missing ids get a
                // placeholder.
                if (ScriptableObjectProvider.GetById<ShopLogo>(id) != null) continue;
                var shopLogo = ScriptableObject.CreateInstance<ShopLogo>();
                shopLogo.id = id;
                shopLogo.name = id;
                // A 1×1 texture with the full rect (0, 0, 1, 1), the largest rect it allows. The
                // pivot Vector2.zero is the bottom-left corner.
                shopLogo.sprite = Sprite.Create(new Texture2D(1, 1), new Rect(0f, 0f, 1f, 1f), Vector2.zero);
            }
        }

        private static TMP_Text Text(string name, Transform parent)
        {
            return Host.Build.Add<TextMeshProUGUI>(name, parent);
        }
    }
}
