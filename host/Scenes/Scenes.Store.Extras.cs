using System.Collections.Generic;
using _modules._simple_fusion._scripts._player;
using _scripts._by_scene._store;
using _scripts._by_scene._store._advertisement;
using _scripts._by_scene._store._brand;
using _scripts._by_scene._store._computer;
using _scripts._by_scene._store._computer._store_application;
using _scripts._by_scene._store._delivery;
using _scripts._by_scene._store._delivery._furniture_box;
using _scripts._by_scene._store._furniture;
using _scripts._by_scene._store._money;
using _scripts._by_scene._store._music;
using _scripts._by_scene._store._quest;
using _scripts._by_scene._store._quest._pointers;
using _scripts._by_scene._store._todo_list;
using _scripts._by_scene._store._trash_bin;
using _scripts._by_scene._store._tutorial;
using Bewildered;
using Cinemachine;
using Fusion;
using JaldaLor.ShopSimulatorModding.Advertisement;
using JaldaLor.ShopSimulatorModding.Audio;
using JaldaLor.ShopSimulatorModding.Brand;
using Produktivkeller.SimpleAudioSolution.Emitter;
using Produktivkeller.SimpleUiKit.Core.Simple_UI_Element;
using TMPro;
using UnityEditor.Events;
using UnityEngine;
using UnityEngine.UI;

namespace Host
{
    /// <summary>
    /// The store's parts for its other jobs: the first-person pointer, the trash bin's aim, the
    /// tutorial quests and their panel, the to-do list, the furniture previews and the advertisement
    /// furniture, the staff chair's seat, music, the ad service's surface, the tutorials, the store
    /// application that rebrands the shop; in the environment the brand, ambient sound, an ad space and the
    /// floor that furniture is placed on.
    /// </summary>
    internal static partial class Scenes
    {
        private static readonly (string name, Color color)[] StoreColors =
        {
            ("Red", new Color(0.8f, 0.1f, 0.1f)), ("Green", new Color(0.1f, 0.6f, 0.2f)), ("Blue", new Color(0.1f, 0.3f, 0.8f))
        };

        /// <summary>The store scene's parts for furniture, trash, quests, tutorials, ads and music, added before the serializer's defaults are filled in.</summary>
        private static void StoreExtras(GameObject store, Transform ui)
        {
            // The pointer in the middle of the view: hidden (its object deactivated) while a dialog or a seat has the view.
            Build.Object("First Person Pointer", null, typeof(FirstPersonPointer));
            // The bin is aimed at through a collider on its own object (the carried box looks for the bin on the collider hit).
            GameObject trashBin = Build.Prefab("Trash Bin", null);
            if (!trashBin.GetComponent<BoxCollider>())
                Build.Set(trashBin.GetComponent<TrashBinInStore>(), ("boxCollider", trashBin.AddComponent<BoxCollider>()));

            Build.Set(Build.Prefab("Quests", null).GetComponent<Quests>(), ("questIds", new List<QuestId>
            {
                QuestId.OrderArticle, QuestId.PlaceArticle, QuestId.SetPrice, QuestId.OpenShop, QuestId.ServeCustomer,
                QuestId.BuyLicense, QuestId.PlaceFurniture
            }));

            // The quest panel is shown and hidden as a whole.
            GameObject questProgress = ui.Find("Quest Progress").gameObject;
            Build.Set(questProgress.GetComponent<QuestProgress>(), ("simpleUiElement", questProgress.AddComponent<SimpleUiElement>()));
            // The to-do list's entries: open click and collect orders and unpaid invoices, each a count on a pill.
            TodoListEntry Entry(string name)
            {
                var entry = Build.Add<TodoListEntry>(name, ui, ("pill", Build.Object(name + " Pill", ui, typeof(RectTransform)).GetComponent<RectTransform>()),
                    ("pulseMaximumScale", 1.2f));
                Build.Set(entry, ("countText", Text(name + " Count", entry.transform)));
                return entry;
            }

            Build.Set(store.GetComponent<TodoList>(), ("todoListEntryClickAndCollect", Entry("To-do Click and Collect")),
                ("todoListEntryInvoice", Entry("To-do Invoices")));
            // What the quest guidance points at (through the store's pointers).
            Build.Object("World Space Pointer Targets", null, typeof(WorldSpacePointerTargets));

            // Placing furniture from its box and moving placed furniture: the local previews; the advertisement furniture.
            Build.Set(Build.Prefab("Furniture Box", null).GetComponent<FurnitureBoxCarryActivity>(), ("furniturePreviewPrefab", Build.Prefab("Furniture Preview",
                () => Preview(typeof(FurniturePreview)))));
            GameObject spawner = Build.Prefab("Furniture Spawner", null);
            Build.Set(spawner.GetComponent<FurnitureSpawner>(), ("advertisementPrefab",
                Furniture("Advertisement", typeof(AdvertisementInStore)).GetComponent<NetworkObject>()));
            // The staff chair: the seat the player is moved onto and the seated view.
            GameObject chair = Build.Prefab("Staff Chair", null);
            if (!chair.transform.Find("Seat"))
                Build.Set(chair.GetComponent<SitActivity>(), ("movementSpeed", 5f), ("playerPositionTransform", Build.Object("Seat", chair.transform).transform),
                    ("cinemachineVirtualCamera", Build.Add<CinemachineVirtualCamera>("Seated View", chair.transform)));
            // The music, chosen by the time of day.
            Build.Object("Background Music", null, typeof(AudioSource), typeof(BackgroundMusic));
            // The in-store ad service's ad surface, placed on each ad space of the environment.
            Build.Add<Anzu>("Anzu", null, ("anzuAdPrefab", Build.Prefab("Anzu Ad", () => Build.Object("Anzu Ad", null, typeof(MeshRenderer)))));
            // The money that an advertisement earns rises from it.
            Build.Add<MoneyPopupSpawner>("Money Popup Spawner", null, ("worldSpacePopupPrefab", Build.Prefab("Money Popup", () =>
            {
                var popup = Build.Add<MoneyPopup>("Money Popup", null);
                Build.Set(popup, ("textMesh", Build.Add<TextMeshPro>("Money Popup Text", popup.transform)), ("canvasGroup", popup.gameObject.AddComponent<CanvasGroup>()));
                return popup.gameObject;
            })));
            GameObject editingPreview = Build.Prefab("Furniture Editing Preview", () => Preview(typeof(FurnitureEditingPreview)));
            foreach (string furniture in new[] { "Shelf", "Decoration", "Cash Register", "Advertisement" })
                Build.Set(Build.Prefab(furniture, null).GetComponentInChildren<FurnitureEditingActivity>(true), ("furnitureEditingPreviewPrefab", editingPreview));

            Build.Add<ShowWelcomeTutorialAfterDelay>(store, ("delay", 2f));
            Transform dialog = ui.Find("Tutorial Dialog");
            TutorialPage(dialog, TutorialId.Welcome, "tutorial.welcome", 2);
            TutorialPage(dialog, TutorialId.CashRegister, "tutorial.cash-register", 2);
            TutorialPage(dialog, TutorialId.CashRegisterNoCash, "tutorial.cash-register-no-cash", 1);
            TutorialPage(dialog, TutorialId.ClickAndCollect, "tutorial.click-and-collect", 1);
        }

        /// <summary>The environment's further parts: the brand applied to it, ambient sound, an ad space, the floor, a wall in the accent colour.</summary>
        private static void EnvironmentExtras()
        {
            Build.Object("Apply Brand On Environment", null, typeof(ApplyBrandOnEnvironment));
            // The shop's ambient sound, heard inside its volume (around the spawn, not out at the staff chair).
            GameObject ambient = Build.Object("Ambient Sound", null, typeof(AudioSource), typeof(BoxCollider));
            Build.Set(ambient.GetComponent<BoxCollider>(), ("m_Size", new Vector3(4f, 3f, 4f)), ("m_Center", new Vector3(0f, 1.5f, 0f)));
            ambient.GetComponent<BoxCollider>().isTrigger = true;
            ambient.GetComponent<AudioSource>().clip = AudioClip.Create("Ambient Loop", 441000, 1, 44100, false); // the sound itself is missing: a silent placeholder
            Build.Add<AmbientAudioLoop>(ambient, ("volume", 0.5f), ("fadeDuration", 1f));
            Build.Add<EnvironmentAdvertisement>("Ad Space", null, ("advertisementAspectRatio", AdvertisementAspectRatio.Wide169),
                ("size", new Vector2(1.6f, 0.9f))).transform.position = new Vector3(-3f, 2f, -4f);
            // The floor that furniture is placed on, and spots of it to look at.
            GameObject floor = Build.Object("Floor", null, typeof(BoxCollider));
            floor.layer = LayerMask.NameToLayer("Ground");
            Build.Set(floor.GetComponent<BoxCollider>(), ("m_Size", new Vector3(40f, 0.2f, 40f)), ("m_Center", new Vector3(0f, -0.1f, 0f)));
            Build.Object("Floor Spot A", null).transform.position = new Vector3(1.5f, 0f, -1.5f);
            Build.Object("Floor Spot B", null).transform.position = new Vector3(-1f, 0f, -2f);
            Build.Object("Accent Wall", null, typeof(MeshRenderer), typeof(ApplyAccentColor)).transform.position = new Vector3(0f, 1.5f, 6f);
        }

        /// <summary>A furniture preview: it and the arrow that shows where the furniture faces.</summary>
        private static GameObject Preview(System.Type preview)
        {
            GameObject prefab = Build.Object(preview.Name, null, preview);
            Build.Set(prefab.GetComponent(preview), ("rotationThreshold", 0.5f),
                ("furnitureDirectionArrow", Build.Object("Furniture Direction Arrow", prefab.transform).transform));
            return prefab;
        }

        /// <summary>A tutorial of the tutorial dialog: its typed description, then its steps each with an arrow (hidden until shown).</summary>
        private static void TutorialPage(Transform dialog, TutorialId id, string key, int steps)
        {
            var tutorial = Build.Add<Tutorial>(id + " Tutorial", dialog);
            tutorial.tutorialId = id;
            Hidden(tutorial.gameObject);
            GameObject description = Text(id + " Description", tutorial.transform, key + ".description").gameObject;
            description.AddComponent<SoundEmitter>();
            Hidden(description.AddComponent<TutorialDescription>().gameObject);
            for (int i = 1; i <= steps; i++)
            {
                Hidden(Text(id + " Step " + i, tutorial.transform, key + ".step-" + i).gameObject.AddComponent<TutorialStep>().gameObject);
                Hidden(Build.Object(id + " Arrow " + i, tutorial.transform, typeof(TutorialStepArrow)));
            }
        }

        /// <summary>The desk's store application: the shop's name field and colour picker, launched by its desktop button.</summary>
        private static void StoreApplicationOnDesk(Computer computer, Transform screen)
        {
            var application = Application<StoreApplication>("Store Application", screen);
            var inputField = Build.Add<TMP_InputField>("Store Name Input Field", application.transform);
            inputField.gameObject.AddComponent<Image>();
            var picker = Build.Add<ColorPicker.ColorPicker>("Store Color Picker", application.transform);
            Build.Set(application, ("multiplayerInteractionTarget", computer.GetComponentInParent<MultiplayerInteractionTarget>()),
                ("inputField", inputField), ("colorPicker", picker));
            UnityEventTools.AddPersistentListener(inputField.onEndEdit, application.OnStoreNameChanged);
            UnityEventTools.AddPersistentListener(picker.OnColorChanged, application.OnColorChanged);
            foreach (var (name, color) in StoreColors)
                Build.Add<ColorSwatch>("Store Color - " + name, application.transform, ("color", color), ("colorPicker", picker));

            AddApplication(computer, screen, ComputerApplicationId.Store, "Store App", application, computer.LaunchManagementApplication);
        }
    }
}
