using System.Collections.Generic;
using _modules._splash_screen._scripts._logo;
using _scripts._by_scene._connect_or_host_screen;
using _scripts._by_scene._connect_or_host_screen._installer;
using _scripts._by_scene._consent;
using _scripts._by_scene._consent._installer;
using _scripts._by_scene._game_mode_selection;
using _scripts._by_scene._game_mode_selection._installer;
using _scripts._by_scene._save_slot_selection;
using _scripts._by_scene._save_slot_selection._installer;
using _scripts._by_scene._scenario_selection;
using _scripts._by_scene._scenario_selection._installer;
using _scripts._by_scene._shop_configuration;
using _scripts._by_scene._shop_configuration._color;
using _scripts._by_scene._shop_configuration._installer;
using _scripts._by_scene._shop_configuration._logo;
using _scripts._by_scene._shop_configuration._shop_name;
using _scripts._by_scene._start_screen;
using _scripts._by_scene._start_screen._demo_welcome_screen;
using _scripts._by_scene._start_screen._installer;
using _scripts._pages;
using _scripts._scene_transitions;
using Produktivkeller.SimpleUiKit.Core.Save_Slot_Selection;
using Produktivkeller.SimpleUiKit.Core.Simple_UI_Element;
using TMPro;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

namespace Host
{
    /// <summary>The menus from the splash screen to the shop configuration.</summary>
    internal static partial class Scenes
    {
        /// <summary>
        /// The slots are named from 1: "Save Slot 1" to "Save Slot 3".
        /// </summary>
        private const int SaveSlotCount = 3;

        static partial void RegisterMenus()
        {
            // These names are also the strings the scenes load and unload, for example "Consent"
            // in the splash screen and "Start Screen" in the back buttons. Renaming a scene means
            // changing every such string too.
            EngineHost.RegisterScene("Splash Screen", SplashScreen);
            EngineHost.RegisterScene("Consent", Consent);
            EngineHost.RegisterScene("Start Screen", StartScreen);
            EngineHost.RegisterScene("Game Mode Selection", GameModeSelection);
            EngineHost.RegisterScene("Connect or Host Screen", ConnectOrHostScreen);
            EngineHost.RegisterScene("Save Slot Selection", SaveSlotSelection);
            EngineHost.RegisterScene("Shop Configuration", ShopConfiguration);
            EngineHost.RegisterScene("Scenario Selection", ScenarioSelection);
        }

        private static void SplashScreen()
        {
            GameObject logo = Build.Object("Logo", null);
            Text("Company Logo", logo.transform, "Logo");
            // vfxEffects and durations each hold one entry and pair by index. After the logo the
            // splash screen loads "Consent" as a single scene and no additive scenes.
            Build.Add<LogoExecutor>("Logo Executor", null,
                ("vfxEffects", new List<GameObject> { logo }), ("durations", new List<float> { 2f }),
                ("initialOffset", 0.5f), ("singleSceneNameToLoad", "Consent"),
                ("additiveSceneNamesToLoad", new List<string>()));
        }

        private static void Consent()
        {
            // The menus before "Photon Fusion" is loaded have no parent scene for their context.
            Context(null, typeof(ConsentInstaller));
            var consent = Build.Add<RealAdvertisementConsent>("Advertisement Consent", null);
            Text("Consent Text", consent.transform, "consent.description");
            Button("Accept", consent.transform, consent.Confirm);
            Button("Deny", consent.transform, consent.Deny);
        }

        private static void StartScreen()
        {
            Context(null, typeof(StartScreenInstaller));
            // On console the start screen skips the game mode choice and loads the same pair as
            // single player: "Photon Fusion" with "Save Slot Selection".
            Build.Add<PressKeyToStart>("Press Key To Start", null,
                ("scenesToUnload", new List<string> { "Start Screen" }), ("scenesToLoad", new List<string> { "Game Mode Selection" }),
                ("scenesToUnloadOnConsole", new List<string> { "Start Screen" }),
                ("scenesToLoadOnConsole", new List<string> { "Photon Fusion", "Save Slot Selection" }));
            Text("Press Any Key", null, "start-screen.press-any-key");
            Hidden(Build.Add<DemoWelcomeScreen>("Demo Welcome Screen", null).gameObject);
        }

        private static void GameModeSelection()
        {
            Context(null, typeof(GameModeSelectionInstaller));
            Transform modes = Build.Object("Game Modes", null, typeof(SimpleUiElement)).transform;
            // Single player loads "Photon Fusion" with the save slots. Multiplayer goes to
            // "Connect or Host Screen" first, which then loads "Photon Fusion" itself.
            Text("Single Player Label", Build.Add<GameModeSelectable>("Single Player", modes, ("isSinglePlayer", true),
                ("scenesToUnload", new List<string> { "Game Mode Selection" }),
                ("scenesToLoad", new List<string> { "Photon Fusion", "Save Slot Selection" })).transform, "game-mode-selection.single-player");
            Text("Multiplayer Label", Build.Add<GameModeSelectable>("Multiplayer", modes, ("isSinglePlayer", false),
                ("scenesToUnload", new List<string> { "Game Mode Selection" }),
                ("scenesToLoad", new List<string> { "Connect or Host Screen" })).transform, "game-mode-selection.multiplayer");
            BackButton(new List<string> { "Game Mode Selection" }, new List<string> { "Start Screen" });
        }

        private static void ConnectOrHostScreen()
        {
            Context(null, typeof(ConnectOrHostScreenInstaller));
            Transform choices = Build.Object("Connect Or Host", null, typeof(SimpleUiElement)).transform;
            Text("Connect Label", Build.Add<ConnectOrHostSelectable>("Connect", choices,
                ("scenesToUnload", new List<string> { "Connect or Host Screen" }),
                ("scenesToLoad", new List<string> { "Photon Fusion", "Connect Screen" })).transform, "connect-or-host.connect");
            Text("Host Label", Build.Add<ConnectOrHostSelectable>("Host", choices,
                ("scenesToUnload", new List<string> { "Connect or Host Screen" }),
                ("scenesToLoad", new List<string> { "Photon Fusion", "Save Slot Selection" })).transform, "connect-or-host.host");
            BackButton(new List<string> { "Connect or Host Screen" }, new List<string> { "Game Mode Selection" });
        }

        private static void SaveSlotSelection()
        {
            // Every path into this scene loads "Photon Fusion" together with it: console start,
            // single player and hosting. That is the scene this context names.
            Context("Photon Fusion", typeof(SaveSlotSelectionInstaller));
            Transform slots = Build.Object("Save Slots", null).transform;
            for (int i = 0; i < SaveSlotCount; i++)
            {
                GameObject slot = Build.Object($"Save Slot {i + 1}", slots, typeof(SaveSlot));
                GameObject usedElements = Build.Object("Saved Game", slot.transform);
                // This Add overload takes the slot object and adds the component onto it instead
                // of making a child. Slider and texts live under "Saved Game", the one element
                // listed to enable for a saved game.
                Build.Add<SaveSlotCallbacks>(slot,
                    ("elementsToEnableForSaveGame", new List<GameObject> { usedElements }),
                    ("slider", Build.Add<Slider>("Completion", usedElements.transform)),
                    ("scenarioNameText", Text("Scenario Name", usedElements.transform, "")),
                    ("completionRateText", Text("Completion Rate", usedElements.transform, "")));
                Build.Add<SaveSlotButtonForShopSimulator>("Button", slot.transform);
            }

            // Both lists are empty, so what back does here rests on
            // SaveSlotSelectionBackButtonOverride on the same object.
            BackButton(new List<string>(), new List<string>()).gameObject.AddComponent<SaveSlotSelectionBackButtonOverride>();
        }

        private static void ShopConfiguration()
        {
            Context("Photon Fusion", typeof(ShopConfigurationInstaller));
            Transform panels = Build.Object("Configuration Step Panels", null, typeof(ConfigurationStepPanels)).transform;
            // Hidden returns the GameObject, so the panel component is fetched again. All three
            // panels start hidden.
            var namePanel = Hidden(Build.Add<ConfigurationStepPanel>("Shop Name Panel", panels).gameObject).GetComponent<ConfigurationStepPanel>();
            var logoPanel = Hidden(Build.Add<ConfigurationStepPanel>("Logo Panel", panels).gameObject).GetComponent<ConfigurationStepPanel>();
            var colorPanel = Hidden(Build.Add<ConfigurationStepPanel>("Color Panel", panels).gameObject).GetComponent<ConfigurationStepPanel>();

            var steps = Build.Add<ConfigurationSteps>("Configuration Steps", null,
                ("scenesToUnloadOnBack", new List<string> { "Shop Configuration" }),
                ("scenesToLoadOnBack", new List<string> { "Save Slot Selection" }));
            // The local function uses steps, so steps must be built before the first call.
            ConfigurationStep Step(string name, ConfigurationStepPanel panel, string key)
            {
                var step = Build.Add<ConfigurationStep>(name, steps.transform, ("configurationStepPanel", panel));
                Text(name + " Label", step.transform, key);
                return step;
            }

            ConfigurationStep nameStep = Step("Step - Shop Name", namePanel, "shop-configuration.step.name");
            ConfigurationStep logoStep = Step("Step - Logo", logoPanel, "shop-configuration.step.logo");
            ConfigurationStep colorStep = Step("Step - Color", colorPanel, "shop-configuration.step.color");
            Button("Continue", null, steps.Continue);
            Button("Back", null, steps.Back);

            var inputField = Build.Add<TMP_InputField>("Shop Name Input Field", namePanel.transform);
            // Added onto the input field's own object, bound to the name step and its panel.
            var nameField = Build.Add<ShopNameInputField>(inputField.gameObject, ("inputField", inputField),
                ("configurationStep", nameStep), ("configurationStepPanel", namePanel));
            // The new text is discarded. ShopNameInputField reads it through its inputField field.
            inputField.onValueChanged.AddListener(_ => nameField.OnValueChanged());
            GameObject logo = Build.Prefab("Logo", () => Build.Object("Logo", null, typeof(Logo)));
            Build.Add<Logos>("Logos", logoPanel.transform, ("configurationStepPanel", logoPanel), ("configurationStep", logoStep),
                ("spacingPrefab", Build.Prefab("Spacing", () => Build.Object("Spacing", null))), ("logoPrefab", logo.GetComponent<Logo>()));

            var colors = Build.Add<Colors>("Colors", colorPanel.transform, ("configurationStep", colorStep));
            // The picker is added to the same object as Colors, and each colour change is
            // forwarded to Colors.
            var picker = colors.gameObject.AddComponent<ColorPicker.ColorPicker>();
            picker.OnColorChanged.AddListener(colors.OnColorWasChanged);
            // Each iteration's name and color are fresh variables, so every button's lambda sets
            // its own colour and not the last one.
            foreach (var (name, color) in new[] { ("Red", new Color(0.8f, 0.1f, 0.1f)), ("Green", new Color(0.1f, 0.6f, 0.2f)), ("Blue", new Color(0.1f, 0.3f, 0.8f)) })
                Button("Color - " + name, colorPanel.transform, () => picker.SelectedColor = color);

            Build.Add<ShopNamePreview>("Shop Name Preview", null, ("inputField", inputField), ("text", Text("Shop Name Preview Text", null, "")));
            Build.Add<LogoPreview>("Logo Preview", null);
            Build.Add<ColorPreview>("Color Preview", null);
            // The lists are empty. The way back to "Save Slot Selection" is the one
            // ConfigurationSteps holds, reached through the Back button above.
            BackButton(new List<string>(), new List<string>());
        }

        private static void ScenarioSelection()
        {
            Context("Photon Fusion", typeof(ScenarioSelectionInstaller));
            Build.Add<ScenarioSelection>("Scenario Selection", null);
            Hidden(Build.Add<LoadingScenariosHint>("Loading Scenarios Hint", null).gameObject);
            // Both the loading hint and the scenario list start hidden.
            Transform afterLoading = Hidden(Build.Add<ScenarioSelectionAfterLoading>("Scenarios", null).gameObject).transform;
            Build.Add<ScenarioThumbnail>("Scenario Thumbnail", afterLoading, ("rawImage", Build.Add<RawImage>("Thumbnail", afterLoading)));
            GameObject card = Build.Prefab("Scenario Card", () =>
            {
                var scenarioCard = Build.Add<ScenarioCard>("Scenario Card", null);
                Transform cardTransform = scenarioCard.transform;
                Build.Set(scenarioCard, ("textName", Text("Scenario Name", cardTransform, "")),
                    ("textDescription", Text("Scenario Description", cardTransform, "")),
                    ("textCredits", Text("Scenario Credits", cardTransform, "")),
                    ("textPlayTime", Text("Scenario Play Time", cardTransform, "")),
                    ("comingSoonOverlay", Build.Object("Coming Soon", cardTransform)),
                    ("thumbnail", Build.Add<RawImage>("Card Thumbnail", cardTransform)));
                return scenarioCard.gameObject;
            });
            // Four cards a page over at most five pages is 20 cards. "Pages Controls" is the
            // element for more than one page.
            Build.Add<ScenarioCards>("Scenario Cards", afterLoading, ("elementsPerPage", 4), ("maximumPageCount", 5),
                ("scenarioCardPrefab", card.GetComponent<ScenarioCard>()), ("onlyActiveForMultiplePages", Build.Object("Pages Controls", afterLoading)),
                ("pages", Build.Add<Pages>("Pages", afterLoading, ("pagePrefab", Build.Prefab("Page", () => Build.Object("Page", null, typeof(Page)))))));
            BackButton(new List<string> { "Scenario Selection" }, new List<string> { "Save Slot Selection" });
        }

        /// <summary>A button that runs the action when clicked, as its onClick is wired in the inspector.</summary>
        private static Button Button(string name, Transform parent, UnityAction onClick)
        {
            var button = Build.Add<Button>(name, parent);
            // AddListener registers a runtime listener. It is not serialized, so it does not carry
            // into copies made from a saved object.
            button.onClick.AddListener(onClick);
            // The button's name is also its label key. Names without a dot, like "Accept" or
            // "Color - Red", stay as plain text.
            Text(name + " Label", button.transform, name);
            return button;
        }

        /// <summary>The scene's back button (and the controller's back action on it).</summary>
        private static BackButton BackButton(List<string> scenesToUnload, List<string> scenesToLoad)
        {
            var back = Build.Add<BackButton>("Back Button", null, ("scenesToUnload", scenesToUnload), ("scenesToLoad", scenesToLoad));
            // The click and the controller's back action both go through this object, whose Back
            // uses the two scene lists.
            back.gameObject.AddComponent<Button>().onClick.AddListener(back.Back);
            back.gameObject.AddComponent<BackButtonOnController>();
            return back;
        }

        /// <summary>A text whose content is a localization key (or plain text where the code sets it).</summary>
        private static TMP_Text Text(string name, Transform parent, string key)
        {
            var text = Build.Add<TextMeshProUGUI>(name, parent);
            text.text = key;
            // Only a key with a dot is translated. "", "x", "4", "0" and "100%" get no
            // LocalizedText and are shown as set.
            if (!string.IsNullOrEmpty(key) && key.Contains(".")) text.gameObject.AddComponent<Produktivkeller.SimpleLocalization.Unity.Components.LocalizedText>().translationKey = key;
            return text;
        }

        /// <summary>A UI element that starts hidden.</summary>
        private static GameObject Hidden(GameObject gameObject)
        {
            (gameObject.GetComponent<CanvasGroup>() ?? gameObject.AddComponent<CanvasGroup>()).alpha = 0f;
            // Only alpha is set. The object stays active, and the CanvasGroup keeps its
            // interactable and blocksRaycasts values. An existing CanvasGroup is reused rather
            // than a second one added.
            return gameObject;
        }
    }
}
