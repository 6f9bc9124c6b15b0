/*
 * Registers and builds two scenes in code. BuildStore creates the store scene's root objects: the
 * store with its store-wide managers, the network initialization holding the networked prefabs it
 * spawns, the HUD, and the UI with its dialogs and hints. It then fills the unset serialized
 * fields of each collected root through SerializedDefaults. BuildEnvironment places the markers
 * for the desk, register, shelf, spawns and other fixed spots, gives the initial shelf the first
 * loaded shelf furniture, and adds the unlockable extension. Most prefabs come from small builders
 * such as Networked, Box, Furniture and Hud, which add a NetworkObject, wire fields by name with
 * Build.Set and finish with SerializedDefaults.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using _modules._simple_fusion._scripts._player;
using _scripts._by_scene._common._achievements;
using _scripts._by_scene._photon_fusion;
using _scripts._by_scene._photon_fusion._proximity_voice_chat;
using _scripts._by_scene._scenario_selection;
using _scripts._by_scene._store;
using _scripts._by_scene._store._article;
using _scripts._by_scene._store._auto_save;
using _scripts._by_scene._store._brand;
using _scripts._by_scene._store._character_selection;
using _scripts._by_scene._store._checking;
using _scripts._by_scene._store._click_and_collect;
using _scripts._by_scene._store._clock;
using _scripts._by_scene._store._common._demo;
using _scripts._by_scene._store._daily_price_changes;
using _scripts._by_scene._store._emoji_queue;
using _scripts._by_scene._store._end_of_day._end_of_day_hint;
using _scripts._by_scene._store._end_of_day._end_of_day_screen;
using _scripts._by_scene._store._entry_sign;
using _scripts._by_scene._store._input;
using _scripts._by_scene._store._installer;
using _scripts._by_scene._store._invoices;
using _scripts._by_scene._store._invoices._statistics;
using _scripts._by_scene._store._license;
using _scripts._by_scene._store._loans;
using _scripts._by_scene._store._localization;
using _scripts._by_scene._store._menu;
using _scripts._by_scene._store._money;
using _scripts._by_scene._store._office;
using _scripts._by_scene._store._on_screen_controls;
using _scripts._by_scene._store._player_list;
using _scripts._by_scene._store._pricing;
using _scripts._by_scene._store._quest;
using _scripts._by_scene._store._quest._pointers;
using _scripts._by_scene._store._scenario;
using _scripts._by_scene._store._shop_level;
using _scripts._by_scene._store._staff_chair;
using _scripts._by_scene._store._statistics;
using _scripts._by_scene._store._time;
using _scripts._by_scene._store._todo_list;
using _scripts._by_scene._store._trash_bin;
using _scripts._by_scene._store._tutorial;
using _scripts._by_scene._store._ui;
using _scripts._by_scene._store._worker;
using _scripts._by_scene._store._computer;
using _scripts._by_scene._common._achievements;
using _scripts._by_scene._store._customer;
using _scripts._by_scene._store._delivery;
using _scripts._by_scene._store._desk;
using _scripts._by_scene._store._progression;
using _scripts._by_scene._shop_configuration._logo;
using _scripts._ui._dialog;
using Fusion;
using _scripts._by_scene._store._cash_register;
using _scripts._by_scene._store._customer._emotions;
using _scripts._by_scene._store._customer._inverse_kinematics;
using JaldaLor.ShopSimulatorModding.Customer.Inverse_Kinematics;
using Cinemachine;
using _scripts._by_scene._store._quest._pointers._pointer;
using _scripts._by_scene._store._quest._pointers._pointer;
using _scripts._by_scene._store._shelf;
using _scripts._by_scene._store._furniture;
using JaldaLor.ShopSimulatorModding.Shelf;
using UnityEngine.AddressableAssets;
using _scripts._by_scene._store._delivery._article_box;
using _scripts._by_scene._store._delivery._furniture_box;
using _scripts._by_scene._store._delivery._common_box;
using Bewildered;
using UnityEditor.Events;
using _scripts._by_scene._store._computer._shop_application;
using _scripts._by_scene._store._computer._shop_application._shop_category_selection;
using _scripts._by_scene._store._computer._shop_application._shop_item_details;
using Produktivkeller.SimpleUiKit.Core.Simple_UI_Element;
using Produktivkeller.SimpleTools.Scriptable_Objects;
using UnityEngine.UI.ProceduralImage;
using JaldaLor.ShopSimulatorModding.Entry_Sign;
using JaldaLor.ShopSimulatorModding.Environment;
using JaldaLor.ShopSimulatorModding.Office;
using _scripts._by_scene._store._common._placer;
using TMPro;
using UnityEngine;
using Object = UnityEngine.Object;
using StoreTime = _scripts._by_scene._store._time.Time;

namespace Host
{
    /// <summary>
    /// "Store": the shop's own scene (its installer's components, the HUD, the checking process, the
    /// networked objects it spawns) and "Environment": the scenario's building that the content provider
    /// loads additively (the markers where the store's networked objects are spawned).
    /// </summary>
    internal static partial class Scenes
    {
        /// <summary>
        /// Implements the partial hook by registering one builder for each scene name; the names
        /// must match the scenes as they are loaded.
        /// </summary>
        static partial void RegisterStore()
        {
            EngineHost.RegisterScene("Store", BuildStore);
            EngineHost.RegisterScene("Environment", BuildEnvironment);
        }

        private static void BuildStore()
        {
            Context("Photon Fusion", typeof(StoreInstaller));
            // Collects the top-level objects that get SerializedDefaults at the end; objects not
            // added to it, such as the Stats Updater or the character selection camera, are not
            // passed through it.
            var roots = new List<GameObject>();
            // First, so that the store's networked objects exist before the other store parts initialize.
            GameObject initialization = Build.Object("Network Object Initialization", null, typeof(NetworkObjectInitialization));
            roots.Add(initialization);
            // All store-wide managers share this one object, so each can be reached with
            // GetComponent on the store root; WorkerAssignment is wired right after.
            GameObject store = Build.Object("Store", null, typeof(StoreInjector), typeof(ContentProvider), typeof(CheckingProcess),
                /* the first-person pointer has an object of its own (StoreExtras), as the code hides it by deactivating its object */ typeof(OpenMenuByKeyWhenAllowed), typeof(HoldToInteract), typeof(ContentLocalization),
                typeof(LicenseManager), typeof(SfxAudioMixerGroupProvider), typeof(CustomerLimit), typeof(ArticleLimitPerShoppingTrip),
                typeof(WorkerAssignment), typeof(ClickAndCollectOrders), typeof(DailyInvoices), typeof(OverdueInvoices),
                typeof(InvoiceStatistics), typeof(ActiveLoans), typeof(AutoSave), typeof(TodoList));
            roots.Add(store);
            // The worker prefab is built here, and only its WorkerInStore component is stored.
            Build.Set(store.GetComponent<WorkerAssignment>(), ("workerInStorePrefab", WorkerInStorePrefab().GetComponent<WorkerInStore>()));
            // Each prefab the initialization spawns is built now and stored under its field name;
            // the two fallback fields name a scenario id and the built-in content source. The
            // entry sign and staff chair are wrapped in Interactive, so they get the interaction
            // layer, a collider and a target.
            Build.Set(initialization.GetComponent<NetworkObjectInitialization>(),
                ("fallbackScenarioId", "realistic-supermarket"), ("fallbackContentSource", ContentSource.BuiltIn),
                ("deskPrefab", Desk()),
                ("boxSpawnPositionPrefab", BoxSpawnPositionPrefab()),
                ("pricingPrefab", Networked("Pricing", typeof(Pricing))),
                ("dailyPriceChangesPrefab", Networked("Daily Price Changes", typeof(DailyPriceChanges))),
                ("entrySignPrefab", Interactive(Networked("Entry Sign", typeof(EntrySign), typeof(TurnEntrySignActivity)))),
                ("customerSpawnerPrefab", CustomerSpawnerPrefab()),
                ("storeEntryPrefab", Networked("Store Entry", typeof(StoreEntry))),
                ("staffChairPrefab", Interactive(Networked("Staff Chair", typeof(StaffChairInStore), typeof(SitActivity)))),
                ("furnitureSpawnerPrefab", FurnitureSpawnerPrefab()),
                ("scenarioInStorePrefab", Networked("Scenario", typeof(ScenarioInStore))),
                ("brandInStorePrefab", Networked("Brand", typeof(BrandInStore))),
                ("extensionProgressionInStorePrefab", Networked("Extension Progression", typeof(ExtensionProgressionInStore))),
                ("officeInStorePrefab", Networked("Office", typeof(OfficeInStore), typeof(BoxCollider))),
                ("statisticsPrefab", Networked("Statistics", typeof(Statistics))),
                ("questsPrefab", Networked("Quests", typeof(Quests))),
                ("trashBinPrefab", Networked("Trash Bin", typeof(TrashBinInStore))),
                ("clickAndCollectTableInStorePrefab", ClickAndCollectTablePrefab())); // the table that crates are delivered to

            // The HUD: the networked elements are spawned by the host and put under it.
            GameObject hud = Build.Add<SpawnNetworkedUiElements>("HUD", null, ("prefabs", new List<GameObject>
            {
                Hud("Money", typeof(Money)), Hud("Time", typeof(StoreTime)), Hud("Day", typeof(Day)), Hud("Shop Level", typeof(ShopLevel))
            })).gameObject;
            // Another Shop Level prefab from the same helper; the XP pop-up and the per-level XP
            // list are set on this one.
            GameObject shopLevel = Hud("Shop Level", typeof(ShopLevel));
            GameObject xpPopUp = Build.Object("XP Pop Up", shopLevel.transform, typeof(RectTransform), typeof(TextMeshProUGUI), typeof(CanvasGroup)); // the pop-up fades out
            xpPopUp.SetActive(false);
            // xpPerLevel holds eight thresholds from 100 up to 16000, each roughly double the one
            // before; the pop-up, created inactive just above, goes into popUpOriginal.
            Build.Set(shopLevel.GetComponent<ShopLevel>(), ("popUpOriginal", xpPopUp),
                ("xpPerLevel", new List<int> { 100, 250, 500, 1000, 2000, 4000, 8000, 16000 }));
            Build.Object("Stats Updater", null, typeof(StatsUpdater));
            Build.Object("Font Setter", null, typeof(FontSetter));
            roots.Add(hud);
            // The brand camera gets its own Camera and a Shop Name child text, which
            // SetIconAndTextOnBrandCamera receives as text.
            Camera brandCamera = Build.Object("Brand Camera", null, typeof(Camera), typeof(SetIconAndTextOnBrandCamera)).GetComponent<Camera>();
            Build.Set(brandCamera.GetComponent<SetIconAndTextOnBrandCamera>(), ("text", Text("Shop Name", brandCamera.transform)));
            roots.Add(brandCamera.gameObject);

            Transform ui = Build.Object("UI", null).transform;
            roots.Add(ui.gameObject);
            // The pointers get their own root canvas outside the UI object, so the hiding loop
            // below does not touch them.
            GameObject pointers = Build.Object("Pointers", null, typeof(RectTransform), typeof(Canvas), typeof(Pointers));
            Build.Set(pointers.GetComponent<Pointers>(), ("pointerPrefab", Prefab("Pointer", pointer =>
            {
                pointer.AddComponent<RectTransform>();
                // Each visualization is a child with its own RectTransform and
                // PointerVisualization.
                PointerVisualization Visualization(string name) =>
                    Build.Object(name, pointer.transform, typeof(RectTransform), typeof(PointerVisualization)).GetComponent<PointerVisualization>();
                // The updater gets the RectTransform added in the same call as its rectTransform.
                GameObject updater = Build.Object("Pointer Updater", pointer.transform, typeof(RectTransform), typeof(PointerUpdater));
                Build.Set(updater.GetComponent<PointerUpdater>(), ("rectTransform", updater.GetComponent<RectTransform>()));
                // Written with the full namespace so the name binds to the quest pointer type; the
                // three visualizations and the updater are all children of the one pointer object.
                Build.Add<_scripts._by_scene._store._quest._pointers._pointer.Pointer>(pointer,
                    ("rectanglePointerVisualization", Visualization("Rectangle")), ("arrowPointerVisualization", Visualization("Arrow")),
                    ("exclamationMarkVisualization", Visualization("Exclamation Mark")), ("pointerUpdater", updater.GetComponent<PointerUpdater>()));
            })));
            roots.Add(pointers);
            Build.Object("Checking Canvas", ui, typeof(CheckingCanvas));
            store.AddComponent<ProceduralImage>(); // the hold-to-interact ring
            // The selection component sits at the scene root, while its panel lives under the UI
            // and starts hidden.
            CharacterSelection characterSelection = Build.Add<CharacterSelection>("Character Selection", null);
            roots.Add(characterSelection.gameObject);
            Transform panel = Hidden(Build.Object("Character Selection Panel", ui, typeof(SimpleUiElement))).transform;
            // The title is set as literal text on the returned label.
            Text("Character Selection Title", panel).text = "Choose your employee";
            // Previous and Next are stored as objects, while the Confirm button below is only
            // bound to Confirm and not stored.
            Build.Set(characterSelection, ("simpleUiElement", panel.GetComponent<SimpleUiElement>()),
                ("previousButton", Button("Previous", panel, characterSelection.Previous).gameObject),
                ("nextButton", Button("Next", panel, characterSelection.Next).gameObject));
            Button("Confirm", panel, characterSelection.Confirm);
            Build.Object("Character Selection Pivot", null, typeof(CharacterSelectionPivot));
            // The selection camera starts inactive.
            Build.Object("Character Selection Camera", null, typeof(CharacterSelectionCamera)).SetActive(false);
            PriceArticleDialog priceDialog = Build.Object("Price Article Dialog", ui, typeof(PriceArticleDialog), typeof(Dialog)).GetComponent<PriceArticleDialog>();
            var priceField = Build.Add<TMP_InputField>("Price Input Field", priceDialog.transform);
            // AddListener adds a runtime listener on this scene object, unlike the persistent
            // listeners used for the prefab buttons.
            priceField.onValueChanged.AddListener(priceDialog.OnPriceValueChanged);
            Build.Set(priceDialog, ("priceInputField", priceField));
            Button("Confirm Price", priceDialog.transform, priceDialog.Confirm);
            Button("Back From Price", priceDialog.transform, priceDialog.Back);
            // Each on-screen control prefab carries only an OnScreenControl, with its serialized
            // gaps filled.
            Build.Add<OnScreenControls>("On Screen Controls", ui, ("onScreenControlPrefab", Prefab("On Screen Control", control =>
            {
                control.AddComponent<OnScreenControl>();
                SerializedDefaults(control);
            })));
            Build.Object("Tutorial Dialog", ui, typeof(TutorialDialog), typeof(Dialog));
            Build.Object("Demo End Dialog", ui, typeof(DemoEndDialog), typeof(Dialog));
            Build.Object("Proximity Voice Chat", ui, typeof(ProximityVoiceChatUi));
            OfficeUi(ui); // the end-of-day hint and dialog, the level-up hint
            Build.Object("Quest Progress", ui, typeof(QuestProgress));
            // Two prefabs: a plain emoji with a text and a canvas group, and a missing-article
            // pop-up with an article icon and the fixed text Missing article.
            Build.Add<EmojiAnimationQueue>("Emoji Queue", ui,
                ("emojiPrefab", Prefab("Emoji", emoji =>
                {
                    emoji.AddComponent<RectTransform>();
                    emoji.AddComponent<TextMeshProUGUI>();
                    emoji.AddComponent<CanvasGroup>();
                })),
                ("missingArticlePrefab", Prefab("Missing Article Emoji", emoji =>
                {
                    emoji.AddComponent<RectTransform>();
                    emoji.AddComponent<CanvasGroup>();
                    Build.Add<MissingArticleIcon>(emoji, ("articleImage", Build.Add<UnityEngine.UI.Image>("Article Icon", emoji.transform)));
                    Text("Missing Article Text", emoji.transform).text = "Missing article";
                })));
            Build.Object("Click and Collect Overlay", ui, typeof(ClickAndCollectOverlay));
            Build.Object("Player List Dialog", ui, typeof(PlayerListDialog), typeof(Dialog));
            // Find looks up a direct child by the exact name given on the line above, so both
            // names must stay the same.
            AddPlayerList(ui.Find("Player List Dialog").GetComponent<PlayerListDialog>());
            Build.Object("Show Room Name In Menu", null, typeof(ShowRoomNameInMenu));

            // The dialogs and hints are hidden until the code shows them.
            foreach (Transform element in ui)
            {
                // Emoji Queue and On Screen Controls stay visible; every other direct child of the
                // UI goes through Hidden, including those already hidden when they were built.
                if (element.name != "Emoji Queue" && element.name != "On Screen Controls") Hidden(element.gameObject);
            }
            StoreExtras(store, ui); // trash bin, quests, tutorials
            // Runs last, so the values set above stay and only the unset fields are filled.
            foreach (GameObject root in roots) SerializedDefaults(root);
        }


        /// <summary>
        /// Places the scenario's markers at fixed spots, each a root object turned about Y; Desk
        /// Marker and Office share the point (0, 0, 3), with the desk turned 180 degrees.
        /// </summary>
        private static void BuildEnvironment()
        {
            Marker<DeskMarker>("Desk Marker", new Vector3(0f, 0f, 3f), 180f);
            Marker<CashRegisterMarker>("Cash Register Marker", new Vector3(-2f, 0f, -1f), 90f);
            // The initial shelf marker gets the first loaded furniture that has a Shelf component.
            Build.Set(Marker<InitialShelfMarker>("Initial Shelf Marker", new Vector3(3f, 0f, 0f), -90f), ("shelf", ContentFurniture<Shelf>()));
            Marker<BoxSpawnMarker>("Box Spawn Marker", new Vector3(-3f, 0f, 3f), 90f);
            EntrySignMarker sign = Marker<EntrySignMarker>("Entry Sign Marker", new Vector3(0f, 1f, -3f), 0f);
            Text("Entry Sign Text", sign.transform);
            // The entry sign's outline is a child with a 1.5 by 1 by 0.2 box.
            Build.Set(Build.Object("Entry Sign Outline", sign.transform, typeof(EntrySignOutline), typeof(BoxCollider)).GetComponent<BoxCollider>(),
                ("m_Size", new Vector3(1.5f, 1f, 0.2f)));
            // With the collider's default zero centre, the office box of 4 by 3 by 4 around (0, 0,
            // 3) spans x from -2 to 2, y from -1.5 to 1.5 and z from 1 to 5.
            Build.Set(Marker<Office>("Office", new Vector3(0f, 0f, 3f), 0f) /* the office holds the desk */.gameObject.AddComponent<BoxCollider>(),
                ("m_Size", new Vector3(4f, 3f, 4f)));
            Marker<CustomerSpawnMarker>("Customer Spawn Marker", new Vector3(0f, 0f, -20f), 0f);
            Marker<StoreEntryMarker>("Store Entry Marker", new Vector3(0f, 0f, -5f), 0f);
            Marker<StaffChairMarker>("Staff Chair Marker", new Vector3(4f, 0f, 4f), 0f);
            Marker<TrashBinMarker>("Trash Bin Marker", new Vector3(4f, 0f, -3f), 0f); // in sight of the spawn, not behind the office
            Marker<ClickAndCollectTableMarker>("Click and Collect Table Marker", new Vector3(-4f, 0f, -4f), 0f);
            Extensions(); // the part of the building that can be unlocked
            EnvironmentExtras(); // the brand on the building
        }

        /// <summary>The scenario's furniture of that kind (the catalog is loaded before its environment).</summary>
        private static T ContentFurniture<T>() where T : Component
        {
            // Loads every asset under the Furniture key; Union mode merges the results of all
            // keys, here only one.
            var handle = Addressables.LoadAssetsAsync<GameObject>(new List<string> { "Furniture" }, null, Addressables.MergeMode.Union);
            // Reads the result and picks the first asset that has a T component; First throws when
            // none of them has one.
            return handle.Result.Select(f => f.GetComponent<T>()).First(f => f != null);
        }

        private static T Marker<T>(string name, Vector3 position, float yRotation) where T : Component
        {
            // Markers are root objects with a null parent, so the position and rotation set next
            // are world values.
            T marker = Build.Add<T>(name, null);
            marker.transform.position = position;
            // Only the Y angle is set; for example, 90 turns the marker's forward axis from +Z to
            // +X.
            marker.transform.rotation = Quaternion.Euler(0f, yRotation, 0f);
            return marker;
        }

        /// <summary>A prefab that the runner spawns: a network object holding these components.</summary>
        private static GameObject Networked(string name, params Type[] components)
        {
            // The components are added in the given order after the NetworkObject, then their
            // unset serialized fields are filled.
            return Prefab(name, prefab =>
            {
                prefab.AddComponent<NetworkObject>();
                foreach (Type type in components) prefab.AddComponent(type);
                SerializedDefaults(prefab);
            });
        }

        /// <summary>The desk: its computer with the applications, its screen, the seat the player moves to.</summary>
        private static GameObject Desk()
        {
            // Order matters here: the interaction target and the StationaryActivity must be on the
            // desk before ManagementApplications runs, because it finds both with
            // GetComponentInParent.
            return Prefab("Desk", desk =>
            {
                desk.AddComponent<NetworkObject>();
                desk.AddComponent<DeskInStore>();
                Interactive(desk);
                Computer computer = Build.Add<Computer>("Computer", desk.transform);
                // One screen canvas holds every app and its launch button; the desk stores it as
                // canvas.
                Canvas screen = Build.Object("Screen", desk.transform, typeof(RectTransform), typeof(Canvas)).GetComponent<Canvas>();
                Build.Set(desk.GetComponent<DeskInStore>(), ("canvas", screen));
                desk.AddComponent<StationaryActivity>();
                Build.Set(desk.GetComponent<StationaryActivity>(), ("computer", computer));
                ManagementApplications(computer, screen.transform); // the office's applications
                // The shop app is built after the office apps, so its launch button follows theirs
                // on the screen.
                ShopApplicationOnDesk(computer, screen.transform);
                StoreApplicationOnDesk(computer, screen.transform); // rebranding
                SerializedDefaults(desk);
            });
        }

        /// <summary>
        /// The computer's shop: the categories of the scenario, the items of the chosen one, and the details
        /// of the chosen item with its amount and the Buy button.
        /// </summary>
        private static void ShopApplicationOnDesk(Computer computer, Transform screen)
        {
            // Same pattern as the office apps, with amount buttons and a category list added.
            var target = computer.GetComponentInParent<MultiplayerInteractionTarget>();
            var application = Application<ShopApplication>("Shop Application", screen);
            // The case fields are noShopItemSelectedCase and shopItemSelectedCase; the selected
            // case holds the name, amount, sum and price-per-box texts.
            var details = Details<ShopItemDetails>("Shop Item Details", application, ComputerApplicationId.Shop, computer, target,
                out Case selected, "Shop Item", "noShopItemSelectedCase", "shopItemSelectedCase");
            Build.Set(details, ("nameText", Text("Shop Item Name", selected.transform)), ("amountText", Text("Amount", selected.transform)),
                ("sumText", Text("Sum", selected.transform)), ("pricePerBoxText", Text("Price Per Box", selected.transform)));
            // Decrease, Increase and Buy are tied to the details only through their persistent
            // listeners.
            DeskButton("Decrease Amount", selected.transform, details.DecreaseAmount);
            DeskButton("Increase Amount", selected.transform, details.IncreaseAmount);
            DeskButton("Buy", selected.transform, details.Buy);

            GameObject item = Prefab("Shop Item", shopItem =>
            {
                // The shop item and category prefabs get a RectTransform first, so they are UI
                // objects before their other components go on.
                shopItem.AddComponent<RectTransform>();
                shopItem.AddComponent<NetworkObject>();
                Build.Add<ShopItem>(shopItem, ("nameText", Text("Shop Item Name", shopItem.transform)),
                    ("priceText", Text("Shop Item Price", shopItem.transform)));
                SerializedDefaults(shopItem);
            });
            Container<ContainerForShopItems>("Shop Items", application, ComputerApplicationId.Shop, computer, target, item, details,
                ("shopItemDetails", details));

            GameObject entry = Prefab("Shop Category", category =>
            {
                category.AddComponent<RectTransform>();
                category.AddComponent<NetworkObject>();
                var selection = category.AddComponent<ShopCategorySelectionEntry>();
                Build.Set(selection, ("texts", new List<TMP_Text> { Text("Shop Category Name", category.transform) }));
                // The persistent listener to the entry's OnClick is stored with the prefab and so
                // stays on spawned copies.
                UnityEventTools.AddPersistentListener(category.AddComponent<UnityEngine.UI.Button>().onClick, selection.OnClick);
                SerializedDefaults(category);
            });
            // content and scrollRect are separate siblings under the application, not nested in
            // each other.
            var categories = Build.Add<ShopCategorySelection>("Shop Categories", application.transform,
                ("shopCategorySelectionEntryPrefab", entry), ("shopApplication", application), ("multiplayerInteractionTarget", target),
                ("computer", computer), ("content", Build.Object("Content", application.transform, typeof(RectTransform)).GetComponent<RectTransform>()),
                ("scrollRect", Build.Object("Shop Categories Scroll", application.transform, typeof(RectTransform), typeof(UnityEngine.UI.ScrollRect))
                    .GetComponent<UnityEngine.UI.ScrollRect>()));
            // The shop application also receives the interaction target directly, which the office
            // apps do not.
            Build.Set(application, ("shopItemDetails", details), ("shopCategorySelection", categories), ("multiplayerInteractionTarget", target));

            AddApplication(computer, screen, ComputerApplicationId.Shop, "Shop App", application, computer.LaunchShopApplication);
        }

        /// <summary>An app of the desk computer (its inspector list of apps by id) and the button on its screen that launches it.</summary>
        private static void AddApplication(Computer computer, Transform screen, ComputerApplicationId id, string button,
            ComputerApplication application, UnityEngine.Events.UnityAction launch)
        {
            // Reads the non-public computerApplicationsById field by reflection; the cast gives
            // null while the field is unset, which the next check catches.
            var applications = (UDictionary<ComputerApplicationId, ComputerApplication>)typeof(Computer)
                .GetField("computerApplicationsById", InstanceFields).GetValue(computer);
            if (applications == null)
            {
                // The first app added creates the dictionary and stores it on the computer; later
                // calls reuse it, so one dictionary gathers every app of this computer.
                applications = new UDictionary<ComputerApplicationId, ComputerApplication>();
                Build.Set(computer, ("computerApplicationsById", applications));
            }

            // The app is stored under its id, and the launch button is a desk button that calls
            // the given launch method.
            applications[id] = application;
            DeskButton(button, screen, launch);
        }

        /// <summary>Where customers come from, with the customer it sends in.</summary>
        private static GameObject CustomerSpawnerPrefab()
        {
            // The spawner is a networked prefab, and its customer prefab is built inline and
            // stored as customerInStorePrefab.
            GameObject spawner = Networked("Customer Spawner", typeof(CustomerSpawner));
            Build.Set(spawner.GetComponent<CustomerSpawner>(), ("customerInStorePrefab", Prefab("Customer", customer =>
            {
                customer.AddComponent<NetworkObject>();
                // A NavMeshAgent moves the customer, and the CustomerMovement added here is also
                // stored on CustomerInStore.
                customer.AddComponent<UnityEngine.AI.NavMeshAgent>();
                var movement = customer.AddComponent<CustomerMovement>();
                customer.AddComponent<CustomerAnimations>();
                Build.Object("Visuals", customer.transform, typeof(CustomerVisuals));
                // The emotion is a UI child, but its sound player is added on the customer root,
                // not on the emotion child.
                GameObject emotion = Build.Object("Emotion", customer.transform, typeof(RectTransform), typeof(CanvasGroup), typeof(CustomerEmotion));
                Build.Set(emotion.GetComponent<CustomerEmotion>(), ("textForEmoji", Text("Customer Emotion", emotion.transform)),
                    ("emotionSoundPlayer", customer.AddComponent<EmotionSoundPlayer>()));
                var kinematics = Build.Add<CustomerInverseKinematics>("Inverse Kinematics", customer.transform);
                var basket = Build.Add<BasketInStore>("Basket", customer.transform, ("customerInverseKinematics", kinematics));
                // Builds one payment object on the Payment Card or Money layer, 1 above and 0.4 in
                // front of the customer's origin, with a 0.3 cube collider and an outline; it is
                // created inactive.
                PaymentCardOrMoney Payment(string name, PaymentType type)
                {
                    GameObject payment = Build.Object(name, customer.transform, typeof(BoxCollider), typeof(Outline), typeof(PaymentCardOrMoney));
                    payment.layer = LayerMask.NameToLayer("Payment Card or Money");
                    payment.transform.localPosition = new Vector3(0f, 1f, 0.4f);
                    Build.Set(payment.GetComponent<BoxCollider>(), ("m_Size", new Vector3(0.3f, 0.3f, 0.3f)));
                    payment.GetComponent<PaymentCardOrMoney>().paymentType = type;
                    payment.SetActive(false);
                    return payment.GetComponent<PaymentCardOrMoney>();
                }

                // Cash is built first so that its Bills child can be made; the card is built
                // inline in the call below.
                PaymentCardOrMoney cash = Payment("Cash", PaymentType.Cash);
                GameObject bills = Build.Object("Bills", cash.transform); // the notes the customer holds out
                // The finger targets start as an empty dictionary and the shopping list as an
                // empty list; bills holds one Bill Slot under Bills, and Bills is also
                // billOutline.
                Build.Add<CustomerInStore>(customer, ("customerEmotion", emotion.GetComponent<CustomerEmotion>()), ("customerMovement", movement),
                    ("cardPresentation", Payment("Card", PaymentType.Card)), ("cashPresentation", cash),
                    ("basketInStore", basket), ("customerInverseKinematics", kinematics),
                    ("customerHandTargetForPayment", Build.Object("Hand Target", customer.transform).transform),
                    ("customerFingerTargetsForPayment", new UDictionary<Finger, Transform>()), ("billOutline", bills),
                    ("bills", new List<Transform> { Build.Object("Bill Slot", bills.transform).transform }),
                    ("articlesInShoppingList", new List<JaldaLor.ShopSimulatorModding.Article.Article>()));
                SerializedDefaults(customer);
            })));
            return spawner;
        }

        /// <summary>Where deliveries appear, with the boxes (and the articles in them) that it spawns.</summary>
        private static GameObject BoxSpawnPositionPrefab()
        {
            // Holds the article prefab and three box prefabs, each box pairing its box component
            // with the matching carry activity.
            GameObject position = Networked("Box Spawn Position", typeof(BoxSpawnPosition));
            Build.Set(position.GetComponent<BoxSpawnPosition>(),
                ("articlePrefab", Article()),
                ("articleBoxPrefab", Box("Article Box", typeof(ArticleBoxInStore), typeof(ArticleBoxCarryActivity))),
                ("furnitureBoxPrefab", Box("Furniture Box", typeof(FurnitureBoxInStore), typeof(FurnitureBoxCarryActivity))),
                ("clickAndCollectBoxPrefab", Box("Click and Collect Box", typeof(ClickAndCollectBoxInStore), typeof(ClickAndCollectBoxCarryActivity))));
            return position;
        }

        /// <summary>A box that a player carries: it, its carrying activity, and the spot its content's visual goes.</summary>
        private static GameObject Box(string name, Type box, Type carry)
        {
            return Prefab(name, prefab =>
            {
                prefab.AddComponent<NetworkObject>();
                prefab.AddComponent<Rigidbody>();
                // The Rigidbody comes first, and NetworkRigidbody3D syncs it over the network.
                prefab.AddComponent<Fusion.Addons.Physics.NetworkRigidbody3D>();
                Component boxInStore = prefab.AddComponent(box);
                // The carry activity's commonBoxInStore points at the box component added just
                // before it.
                Build.Set(prefab.AddComponent(carry), ("commonBoxInStore", boxInStore));
                Interactive(prefab); // after the box, so that its visuals exist when a box is spawned already carried (a re-boxed piece of furniture)
                // Only article boxes get a Sockets child holding ArticleBoxSockets.
                if (boxInStore is ArticleBoxInStore articleBox)
                    Build.Set(articleBox, ("articleBoxSockets", Build.Object("Sockets", prefab.transform, typeof(ArticleBoxSockets))
                        .GetComponent<ArticleBoxSockets>()));
                SerializedDefaults(prefab);
            });
        }

        /// <summary>An article in a box, on a shelf, in a basket or on the register.</summary>
        private static GameObject Article()
        {
            return Prefab("Article", article =>
            {
                article.AddComponent<NetworkObject>();
                // The movement curve starts without any keys.
                Build.Add<ArticleInStore>(article, ("yLocalPositionWhileMoving", new AnimationCurve()));
                SerializedDefaults(article);
            });
        }

        /// <summary>What places the furniture: the networked shelf (with its compartments) and the other furniture kinds.</summary>
        private static GameObject FurnitureSpawnerPrefab()
        {
            GameObject spawner = Networked("Furniture Spawner", typeof(FurnitureSpawner));
            // The spawner stores only the NetworkObject of each furniture prefab: shelf,
            // decoration and cash register.
            Build.Set(spawner.GetComponent<FurnitureSpawner>(),
                ("shelfPrefab", Furniture("Shelf", typeof(ShelfInStore)).GetComponent<NetworkObject>()),
                ("decorationPrefab", Furniture("Decoration", typeof(DecorationInStore)).GetComponent<NetworkObject>()),
                ("cashRegisterPrefab", CashRegisterPrefab().GetComponent<NetworkObject>()));
            // Another Shelf prefab from the same helper receives the compartment and article
            // prefabs.
            Build.Set(Furniture("Shelf", typeof(ShelfInStore)).GetComponent<ShelfInStore>(),
                ("shelfCompartmentInStorePrefab", ShelfCompartment().GetComponent<NetworkObject>()),
                ("articleInStorePrefab", Article().GetComponent<NetworkObject>()));
            return spawner;
        }

        /// <summary>
        /// The counter: the register a player sits at, its screens (articles, change, card reader with its
        /// keypad), the bag, the slots the customer's articles are laid in.
        /// </summary>
        private static GameObject CashRegisterPrefab()
        {
            return Prefab("Cash Register", register =>
            {
                register.AddComponent<NetworkObject>();
                // The register is built like other furniture: its own pivot and an editing target
                // with hold to interact set.
                var inStore = register.AddComponent<CashRegisterInStore>();
                Build.Set(inStore, ("furniturePivotInStore", Build.Add<FurniturePivotInStore>("Furniture Pivot", register.transform)));
                GameObject editing = Build.Object("Furniture Editing", register.transform, typeof(FurnitureEditingActivity));
                Build.Set(Interactive(editing).GetComponent<MultiplayerInteractionTarget>(), ("holdToInteract", true));
                // Each screen is a child canvas; four are made, and three are kept in locals for
                // the screen components below.
                Canvas Screen(string name) => Build.Object(name, register.transform, typeof(RectTransform), typeof(Canvas)).GetComponent<Canvas>();
                Canvas articleCanvas = Screen("Article Screen"), changeCanvas = Screen("Change Screen"), cardCanvas = Screen("Card Reader Screen");
                var slots = new List<Transform>();
                // Eight slots, named Article Slot 0 to Article Slot 7.
                for (int i = 0; i < 8; i++) slots.Add(Build.Object("Article Slot " + i, register.transform).transform);
                var bag = Build.Add<BagInStore>("Bag", register.transform);
                Build.Set(inStore, ("articleScreenCanvas", articleCanvas), ("changeScreenCanvas", changeCanvas), ("cardReaderCanvas", cardCanvas),
                    ("changeSubmitScreenCanvas", Screen("Change Submit Screen")), ("bagInStore", bag), ("articleSlots", slots));

                // The article screen lives on the article canvas itself, and its entries go into
                // that canvas's transform.
                var articleScreen = Build.Add<ArticleScreen>(articleCanvas.gameObject, ("cashRegisterInStore", inStore),
                    ("totalText", Text("Register Total", articleCanvas.transform)), ("articleEntryContainer", articleCanvas.transform),
                    ("articleEntryPrefab", Prefab("Article Screen Entry", entry =>
                    {
                        entry.AddComponent<ArticleScreenEntry>();
                        SerializedDefaults(entry);
                    })));
                // The change screen's four texts show what is received, the total, the change due
                // and the change given.
                var changeScreen = Build.Add<ChangeScreen>(changeCanvas.gameObject, ("cashRegisterInStore", inStore),
                    ("receivedText", Text("Change Received", changeCanvas.transform)), ("totalText", Text("Change Total", changeCanvas.transform)),
                    ("targetChangeText", Text("Change Due", changeCanvas.transform)), ("currentChangeText", Text("Change Given", changeCanvas.transform)));

                // The seat is the interactive Register child, and both cameras hang under it.
                GameObject seat = Interactive(Build.Object("Register", register.transform, typeof(RegisterActivity)));
                GameObject sittingCamera = Build.Object("Sitting Camera", seat.transform, typeof(CinemachineVirtualCamera), typeof(RegisterCameraControl));
                GameObject cardCamera = Build.Object("Card Reader Camera", seat.transform, typeof(CinemachineVirtualCamera));
                // The register's cameras are off until a player sits there or types on the card reader.
                sittingCamera.GetComponent<CinemachineVirtualCamera>().enabled = false;
                cardCamera.GetComponent<CinemachineVirtualCamera>().enabled = false;
                // The sitting camera's control knows the card reader camera, which the card reader
                // also stores.
                Build.Set(sittingCamera.GetComponent<RegisterCameraControl>(), ("cardReaderVirtualCamera", cardCamera.GetComponent<CinemachineVirtualCamera>()));
                // The card reader uses the seat's interaction target rather than one of its own.
                var cardReader = Build.Add<CardReader>(cardCanvas.gameObject, ("cashRegisterInStore", inStore),
                    ("multiplayerInteractionTarget", seat.GetComponent<MultiplayerInteractionTarget>()),
                    ("text", Text("Card Reader Display", cardCanvas.transform)), ("symbol", Text("Card Reader Symbol", cardCanvas.transform)),
                    ("cinemachineVirtualCamera", cardCamera.GetComponent<CinemachineVirtualCamera>()));
                var activity = seat.GetComponent<RegisterActivity>();
                // The activity ties together the register, its sitting camera, the change screen
                // and the card reader; its speed of 5 matches the desk's.
                Build.Set(activity, ("cashRegisterInStore", inStore), ("cinemachineVirtualCamera", sittingCamera.GetComponent<CinemachineVirtualCamera>()),
                    ("changeScreen", changeScreen), ("cardReader", cardReader), ("movementSpeed", 5f));
                SerializedDefaults(register);
            });
        }

        /// <summary>A piece of furniture in the store: the content's furniture goes under its pivot; it can be edited.</summary>
        private static GameObject Furniture(string name, Type kind)
        {
            return Prefab(name, furniture =>
            {
                furniture.AddComponent<NetworkObject>();
                // kind picks the furniture component, such as ShelfInStore or DecorationInStore,
                // and its pivot child is stored on it.
                Component inStore = furniture.AddComponent(kind);
                Build.Set(inStore, ("furniturePivotInStore", Build.Add<FurniturePivotInStore>("Furniture Pivot", furniture.transform)));
                GameObject editing = Build.Object("Furniture Editing", furniture.transform, typeof(FurnitureEditingActivity));
                Build.Set(Interactive(editing).GetComponent<MultiplayerInteractionTarget>(), ("holdToInteract", true));
                SerializedDefaults(furniture);
            });
        }

        /// <summary>A shelf's compartment: its articles and its price label, which a player prices.</summary>
        private static GameObject ShelfCompartment()
        {
            return Prefab("Shelf Compartment", compartment =>
            {
                compartment.AddComponent<NetworkObject>();
                // The compartment's collider is on the Shelf Compartment layer, and the price
                // label child is a separate interaction target.
                compartment.AddComponent<BoxCollider>();
                compartment.layer = LayerMask.NameToLayer("Shelf Compartment");
                GameObject label = Build.Object("Price Label", compartment.transform, typeof(PriceLabelInStore), typeof(PriceArticleActivity));
                Interactive(label);
                Build.Set(label.GetComponent<PriceLabelInStore>(), ("countAndArticleName", Text("Price Label Article", label.transform)),
                    ("count", Text("Price Label Count", label.transform)), ("price", Text("Price Label Price", label.transform)));
                Build.Add<ShelfCompartmentInStore>(compartment, ("priceLabelInStore", label.GetComponent<PriceLabelInStore>()));
                SerializedDefaults(compartment);
            });
        }

        /// <summary>What a player interacts with: a target on the interaction layer with its collider.</summary>
        private static GameObject Interactive(GameObject prefab)
        {
            // The layer is always set, while the collider and target are added only when missing,
            // so calling this twice adds nothing more.
            prefab.layer = LayerMask.NameToLayer("Multiplayer Interaction Target");
            if (!prefab.GetComponent<BoxCollider>()) prefab.AddComponent<BoxCollider>();
            if (!prefab.GetComponent<MultiplayerInteractionTarget>()) prefab.AddComponent<MultiplayerInteractionTarget>();
            // Returns the same object so calls can nest, as in Interactive(Networked(...)).
            return prefab;
        }

        /// <summary>A networked HUD element: its text, put under the HUD once spawned.</summary>
        private static GameObject Hud(string name, Type component)
        {
            return Prefab(name, prefab =>
            {
                // For example, Hud("Money", typeof(Money)) makes a Money prefab whose Money
                // component gets the child Money Text as text.
                prefab.AddComponent<NetworkObject>();
                prefab.AddComponent<SetParentToSpawn>();
                Build.Set(prefab.AddComponent(component), ("text", Text(name + " Text", prefab.transform)));
                SerializedDefaults(prefab);
            });
        }

        private static TMP_Text Text(string name, Transform parent)
        {
            // The two-argument form: a bare TextMeshProUGUI child with the given name.
            return Build.Add<TextMeshProUGUI>(name, parent);
        }

        /// <summary>
        /// What the engine's serializer gives every serialized field that the scene file leaves out:
        /// empty lists, arrays and strings; texts (an abstract type the engine cannot fill) get a child text.
        /// </summary>
        private static void SerializedDefaults(GameObject root)
        {
            // Includes inactive children, so hidden UI and disabled parts are filled too.
            foreach (MonoBehaviour behaviour in root.GetComponentsInChildren<MonoBehaviour>(true))
            {
                // Walks from the component's own type up the base types, stopping before
                // MonoBehaviour.
                for (Type type = behaviour.GetType(); type != null && type != typeof(MonoBehaviour); type = type.BaseType)
                {
                    // DeclaredOnly keeps each field at the level that declares it, so private
                    // fields of base classes are reached, each once.
                    foreach (FieldInfo field in type.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    {
                        // Skips fields that hold a value; a destroyed Unity object compares equal
                        // to null, so it counts as empty.
                        if (field.GetValue(behaviour) != null && !(field.GetValue(behaviour) is Object o && o == null)) continue;
                        // Only public fields or fields marked SerializeField are filled, which are
                        // the ones Unity serializes.
                        if (!field.IsPublic && !field.IsDefined(typeof(SerializeField), true)) continue;
                        Type fieldType = field.FieldType;
                        // A missing TMP_Text becomes a child text named after the field.
                        if (fieldType == typeof(TMP_Text)) field.SetValue(behaviour, Text(field.Name, behaviour.transform));
                        else if (fieldType == typeof(GameObject) && (field.Name.ToLowerInvariant().Contains("prefab") || field.Name.EndsWith("Original")))
                            field.SetValue(behaviour, Prefab(type.Name + " " + field.Name, prefab => { }));
                        else if (fieldType == typeof(GameObject)) field.SetValue(behaviour, Build.Object(field.Name, behaviour.transform));
                        else if (fieldType == typeof(string)) field.SetValue(behaviour, "");
                        else if (fieldType.IsArray) field.SetValue(behaviour, Array.CreateInstance(fieldType.GetElementType(), 0));
                        else if (!typeof(Object).IsAssignableFrom(fieldType) && fieldType.IsClass && !fieldType.IsAbstract
                                 && fieldType.IsDefined(typeof(SerializableAttribute), false) && fieldType.GetConstructor(Type.EmptyTypes) != null)
                            field.SetValue(behaviour, Activator.CreateInstance(fieldType));
                    }
                }
            }
        }
    }
}
