/*
 * Builds the store's office parts in code: the end-of-day and level-up UI, the hired worker and
 * click and collect table prefabs, the storage-room extension, and the desk computer's management
 * applications. Each application with a list follows the same chain. Application creates its
 * hidden screen object, and Details adds the two selection cases. The caller fills the selected
 * case with texts and buttons and builds an item prefab. Container then adds the list and links
 * itself back into the details, and finally the application gets a reference to those details.
 * Fields are filled by name through Build.Set, and every app is registered through AddApplication
 * together with a launch button on the desk's screen.
 */
using System.Collections.Generic;
using System.Reflection;
using _modules._simple_fusion._scripts._player;
using _scripts._by_scene._store._computer;
using _scripts._by_scene._store._computer._click_and_collect_application;
using _scripts._by_scene._store._computer._common;
using _scripts._by_scene._store._computer._construction_application;
using _scripts._by_scene._store._computer._invoices_application;
using _scripts._by_scene._store._computer._licenses_application;
using _scripts._by_scene._store._computer._licenses_application._license_category_selection;
using _scripts._by_scene._store._computer._loan_application;
using _scripts._by_scene._store._computer._price_fluctuation_application;
using _scripts._by_scene._store._computer._shop_application._shop_item_details;
using _scripts._by_scene._store._computer._worker_application;
using _scripts._by_scene._store._click_and_collect;
using _scripts._by_scene._store._end_of_day._end_of_day_hint;
using _scripts._by_scene._store._end_of_day._end_of_day_screen;
using _scripts._by_scene._store._shop_level;
using _scripts._by_scene._store._worker;
using _scripts._ui._dialog;
using Bewildered;
using Fusion;
using JaldaLor.ShopSimulatorModding.Progression;
using Produktivkeller.SimpleUiKit.Core.Simple_UI_Element;
using TMPro;
using UnityEditor.Events;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

namespace Host
{
    /// <summary>
    /// The store's office work: the management applications of the desk's computer (invoices,
    /// loans, licences, construction, workers, click and collect, news), the end-of-day hint and dialog,
    /// the level-up hint, the worker that a hire spawns, and the building's extension that can be unlocked.
    /// </summary>
    internal static partial class Scenes
    {
        /// <summary>
        /// Instance fields of any visibility, for reading a non-public field by reflection;
        /// AddApplication uses it to read the computer's dictionary of apps by id.
        /// </summary>
        private const BindingFlags InstanceFields = BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public;

        /// <summary>The end of the day's UI and the level-up hint, under the store's UI.</summary>
        private static void OfficeUi(Transform ui)
        {
            // The hint starts hidden; EndOfDayHint gets the SimpleUiElement from its own object, a
            // description text and the control entry, so all three are created before the
            // Build.Set below.
            GameObject hint = Hidden(Build.Object("End Of Day Hint", ui, typeof(SimpleUiElement), typeof(EndOfDayHint)));
            GameObject endDayControl = Build.Object("End Day Control", hint.transform);
            Text("End Day Control Text", endDayControl.transform, "end-of-day-hint.control");
            Build.Set(hint.GetComponent<EndOfDayHint>(), ("simpleUiElement", hint.GetComponent<SimpleUiElement>()),
                ("descriptionText", Text("End Of Day Hint Text", hint.transform)), ("controlEntry", endDayControl));

            // Both components share the dialog object, and the dialog's Continue method is bound
            // to the button before the button object is put into the dialog's fields.
            GameObject dialog = Hidden(Build.Object("End Of Day Dialog", ui, typeof(Dialog), typeof(EndOfDayDialog)));
            Button continueButton = Button("Continue Day", dialog.transform, dialog.GetComponent<EndOfDayDialog>().Continue);
            // continueControls is a one-element list holding the Continue button's object; Waiting
            // For Host is a plain child with no components of its own.
            Build.Set(dialog.GetComponent<EndOfDayDialog>(), ("continueControls", new List<GameObject> { continueButton.gameObject }),
                ("waitingForHostHint", Build.Object("Waiting For Host", dialog.transform)));

            // The level-up hint is a hidden object with only its title text; no fields of
            // LevelUpHint are set here.
            GameObject levelUp = Hidden(Build.Object("Level Up Hint", ui, typeof(LevelUpHint)));
            Text("Level Up Text", levelUp.transform, "level-up-hint.title");
        }

        /// <summary>The worker that hiring spawns and that sits at a register.</summary>
        private static GameObject WorkerInStorePrefab()
        {
            // The returned prefab goes to WorkerAssignment as workerInStorePrefab; its visuals sit
            // on their own child under the worker root.
            return Prefab("Worker In Store", worker =>
            {
                worker.AddComponent<NetworkObject>();
                worker.AddComponent<WorkerInStore>();
                worker.AddComponent<WorkerAnimations>();
                Build.Object("Worker Visuals", worker.transform, typeof(WorkerVisuals));
            });
        }

        /// <summary>The table where click and collect crates are delivered: its collider on the layer that a carried crate looks for.</summary>
        private static GameObject ClickAndCollectTablePrefab()
        {
            return Prefab("Click and Collect Table", table =>
            {
                table.AddComponent<NetworkObject>();
                // The layer is looked up by its name each time the prefab is built, so the name
                // must match a layer that the project defines.
                table.layer = LayerMask.NameToLayer("Click and Collect Table");
                // The collider is created inside the call and handed to the table component as
                // boxCollider, so both live on the same object.
                Build.Add<ClickAndCollectTableInStore>(table, ("boxCollider", table.AddComponent<BoxCollider>()));
            });
        }

        /// <summary>The building's part that the construction application unlocks.</summary>
        private static void Extensions()
        {
            // The group sits at the scene root because its parent is null, and both of its
            // beginning lists are left empty.
            var progressions = Build.Add<ExtensionProgressions>("Extension Progressions", null,
                ("extensionProgressionToActivateInBeginning", new List<ExtensionProgression>()),
                ("extensionProgressionToDeactivateInBeginning", new List<ExtensionProgression>()));
            // The one unlockable extension is a child of the group, with id storage-room, a price
            // of 40000 and daily rent and power costs of 150 and 30. Its lists of required
            // extensions and of extensions to disable are empty, so it depends on no other
            // extension.
            Build.Add<ExtensionProgression>("Storage Room", progressions.transform, ("id", "storage-room"), ("price", 40000),
                ("rentPerDay", 150), ("powerCostPerDay", 30), ("extensionThatCanBeUnlocked", true),
                ("requiredExtensionProgressions", new List<ExtensionProgression>()),
                ("extensionProgressionsThatNeedToBeDisabled", new List<ExtensionProgression>()));
        }

        /// <summary>The computer's management applications, each with a desktop button that launches it.</summary>
        private static void ManagementApplications(Computer computer, Transform screen)
        {
            // Found by walking up from the computer, so the desk must already carry its
            // MultiplayerInteractionTarget; Desk calls Interactive on the desk before it builds
            // the computer, which satisfies this.
            var target = computer.GetComponentInParent<MultiplayerInteractionTarget>();
            // Sitting down moves the player to the desk's seat (in the office).
            Build.Set(computer.GetComponentInParent<StationaryActivity>(), ("movementSpeed", 5f));
            // Local helper that appends " App" to the label, so "Invoices" becomes the desktop
            // button Invoices App; it passes the computer and screen on to AddApplication.
            void Add(ComputerApplicationId id, string name, ComputerApplication application, UnityAction launch)
            {
                AddApplication(computer, screen, id, name + " App", application, launch);
            }

            // Each builder returns its finished application, which is stored under its id; the
            // order of these calls is the order in which the launch buttons are created on the
            // screen.
            Add(ComputerApplicationId.Invoices, "Invoices", InvoicesApplication(computer, target, screen), computer.LaunchInvoicesApplication);
            Add(ComputerApplicationId.Loan, "Loans", LoanApplication(computer, target, screen), computer.LaunchLoanApplication);
            Add(ComputerApplicationId.License, "Licenses", LicenseApplication(computer, target, screen), computer.LaunchLicensesApplication);
            Add(ComputerApplicationId.Construction, "Construction", ConstructionApplication(computer, target, screen), computer.LaunchConstructionApplication);
            Add(ComputerApplicationId.Worker, "Workers", WorkerApplication(computer, target, screen), computer.LaunchWorkerApplication);
            Add(ComputerApplicationId.ClickAndCollect, "Click and Collect", ClickAndCollectApplication(computer, target, screen), computer.LaunchClickAndCollectApplication);
            // News has no list and no details, only one text, so it is built inline rather than
            // through a builder.
            var news = Application<NewsApplication>("News Application", screen);
            Build.Set(news, ("newsText", Text("News Text", news.transform)));
            Add(ComputerApplicationId.News, "News", news, computer.LaunchNewsApplication);
        }

        /// <summary>
        /// Builds the invoices app: details with name and description texts and a Pay button, an
        /// item prefab showing an invoice's number and type, and the list container, which also
        /// owns the Invoices pill and its count.
        /// </summary>
        private static ComputerApplication InvoicesApplication(Computer computer, MultiplayerInteractionTarget target, Transform screen)
        {
            var application = Application<InvoicesApplication>("Invoices Application", screen);
            // No field names are passed, so the defaults noInvoiceSelected and invoiceSelectedCase
            // are used, and the cases are named No Invoice Selected and Invoice Selected.
            var details = Details<InvoiceItemDetails>("Invoice Details", application, ComputerApplicationId.Invoices, computer, target,
                out Case selected, "Invoice");
            Build.Set(details, ("nameText", Text("Invoice Name", selected.transform)), ("descriptionText", Text("Invoice Description", selected.transform)));
            // The returned Button is discarded; only its persistent click listener ties it to Pay.
            DeskButton("Pay Invoice", selected.transform, details.Pay);
            GameObject item = Prefab("Invoice Item", prefab =>
            {
                prefab.AddComponent<NetworkObject>();
                Build.Add<InvoiceItem>(prefab, ("nameText", Text("Invoice Number", prefab.transform)), ("invoiceTypeText", Text("Invoice Type", prefab.transform)));
            });
            // The pill object goes in through the extra values, and its count text is set on the
            // same container right after; both end up as container fields.
            var container = Container<ContainerForInvoiceItems>("Invoices", application, ComputerApplicationId.Invoices, computer, target, item, details,
                ("invoiceItemDetails", details), ("pill", Build.Object("Invoices Pill", application.transform)));
            Build.Set(container, ("pillCount", Text("Invoices Pill Count", application.transform)));
            // The application gets the same details instance that the container already links to,
            // so application, details and container all refer to one another.
            Build.Set(application, ("invoiceItemDetails", details));
            return application;
        }

        /// <summary>
        /// Builds the loans app; unlike the Pay button, the Take Loan button is also stored on the
        /// details as takeLoanButton.
        /// </summary>
        private static ComputerApplication LoanApplication(Computer computer, MultiplayerInteractionTarget target, Transform screen)
        {
            var application = Application<LoanApplication>("Loan Application", screen);
            // Loans name their case fields noLoanItemSelected and loanItemSelected, so these
            // override the defaults.
            var details = Details<LoanItemDetails>("Loan Details", application, ComputerApplicationId.Loan, computer, target,
                out Case selected, "Loan", "noLoanItemSelected", "loanItemSelected");
            Build.Set(details, ("nameText", Text("Loan Name", selected.transform)), ("descriptionText", Text("Loan Description", selected.transform)),
                ("takeLoanButton", DeskButton("Take Loan", selected.transform, details.TakeLoan)));
            GameObject item = Prefab("Loan Item", prefab =>
            {
                prefab.AddComponent<NetworkObject>();
                // Each loan item shows a name and an amount.
                Build.Add<LoanItem>(prefab, ("nameText", Text("Loan Item Name", prefab.transform)), ("amountText", Text("Loan Item Amount", prefab.transform)));
            });
            Container<ContainerForLoanItems>("Loans", application, ComputerApplicationId.Loan, computer, target, item, details, ("loanItemDetails", details));
            Build.Set(application, ("loanItemDetails", details));
            return application;
        }

        /// <summary>
        /// Builds the licences app, which adds a category selection next to the item list; the
        /// application receives both the details and that selection, plus its own pill and count.
        /// </summary>
        private static ComputerApplication LicenseApplication(Computer computer, MultiplayerInteractionTarget target, Transform screen)
        {
            var application = Application<LicenseApplication>("License Application", screen);
            var details = Details<LicenseItemDetails>("License Details", application, ComputerApplicationId.License, computer, target,
                out Case selected, "License", "noItemSelectedCase", "itemSelectedCase");
            Build.Set(details, ("nameText", Text("License Name", selected.transform)), ("priceText", Text("License Price", selected.transform)),
                ("descriptionText", Text("License Description", selected.transform)));
            DeskButton("Unlock License", selected.transform, details.Unlock);
            GameObject item = Prefab("License Item", prefab =>
            {
                prefab.AddComponent<NetworkObject>();
                // canBeUnlocked is an empty child object stored on the item.
                Build.Add<LicenseItem>(prefab, ("nameText", Text("License Item Name", prefab.transform)), ("canBeUnlocked", Build.Object("Can Be Unlocked", prefab.transform)));
            });
            Container<ContainerForLicenseItems>("Licenses", application, ComputerApplicationId.License, computer, target, item, details, ("licenseItemDetails", details));

            // The category entry prefab, which the selection stores as
            // licenseCategorySelectionEntryPrefab.
            GameObject entry = Prefab("License Category", prefab =>
            {
                prefab.AddComponent<NetworkObject>();
                // texts is a one-element list holding the category name; With Icon, Without Icon
                // and Has License That Can Be Unlocked are plain children, and the icon is a UI
                // Image.
                var selectionEntry = Build.Add<LicenseCategorySelectionEntry>(prefab, ("withIcon", Build.Object("With Icon", prefab.transform)),
                    ("withoutIcon", Build.Object("Without Icon", prefab.transform)), ("texts", new List<TMP_Text> { Text("License Category Name", prefab.transform) }),
                    ("image", Build.Add<Image>("Icon", prefab.transform)), ("hasLicenseThatCanBeUnlocked", Build.Object("Has License That Can Be Unlocked", prefab.transform)));
                // The Button is added after the entry component so the listener can bind to that
                // entry's OnClick; a persistent listener is stored with the prefab and so stays on
                // spawned copies.
                UnityEventTools.AddPersistentListener(prefab.AddComponent<Button>().onClick, selectionEntry.OnClick);
            });
            // scrollButtons stays an empty list; the scroll rect and the content rect are separate
            // siblings under the application, not nested in each other.
            var categories = Build.Add<LicenseCategorySelection>("License Categories", application.transform, ("licenseCategorySelectionEntryPrefab", entry),
                ("licenseApplication", application), ("multiplayerInteractionTarget", target), ("computer", computer), ("scrollButtons", new List<GameObject>()),
                ("scrollRect", Build.Object("License Categories Scroll", application.transform, typeof(RectTransform), typeof(ScrollRect)).GetComponent<ScrollRect>()),
                ("content", Build.Object("Content", application.transform, typeof(RectTransform)).GetComponent<RectTransform>()));
            // The licences pill and its count are set on the application itself, whereas the
            // invoices and orders put theirs on the container.
            Build.Set(application, ("licenseItemDetails", details), ("licenseCategorySelection", categories),
                ("pill", Build.Object("Licenses Pill", application.transform)), ("pillCount", Text("Licenses Pill Count", application.transform)));
            return application;
        }

        /// <summary>
        /// Builds the construction app for extensions; besides name, price and description, its
        /// details show what an unlock requires through a header text and a text.
        /// </summary>
        private static ComputerApplication ConstructionApplication(Computer computer, MultiplayerInteractionTarget target, Transform screen)
        {
            var application = Application<ConstructionApplication>("Construction Application", screen);
            var details = Details<ConstructionItemDetails>("Construction Details", application, ComputerApplicationId.Construction, computer, target,
                out Case selected, "Extension", "noItemSelectedCase", "itemSelectedCase");
            Build.Set(details, ("nameText", Text("Extension Name", selected.transform)), ("priceText", Text("Extension Price", selected.transform)),
                ("descriptionText", Text("Extension Description", selected.transform)), ("unlockHeaderText", Text("Extension Requires", selected.transform)),
                ("unlockText", Text("Extension Required", selected.transform)));
            // As with invoices, only the click listener ties this button to Unlock; the button is
            // not stored on the details.
            DeskButton("Unlock Extension", selected.transform, details.Unlock);
            GameObject item = Prefab("Construction Item", prefab =>
            {
                prefab.AddComponent<NetworkObject>();
                Build.Add<ConstructionItem>(prefab, ("nameText", Text("Construction Item Name", prefab.transform)));
            });
            Container<ContainerForConstructionItems>("Extensions", application, ComputerApplicationId.Construction, computer, target, item, details,
                ("constructionItemDetails", details));
            Build.Set(application, ("constructionItemDetails", details));
            return application;
        }

        /// <summary>
        /// Builds the workers app; its details get three stored buttons, two hiring roles and
        /// firing, each bound to its method on the same details.
        /// </summary>
        private static ComputerApplication WorkerApplication(Computer computer, MultiplayerInteractionTarget target, Transform screen)
        {
            var application = Application<WorkerApplication>("Worker Application", screen);
            var details = Details<WorkerItemDetails>("Worker Details", application, ComputerApplicationId.Worker, computer, target,
                out Case selected, "Worker", "noItemSelectedCase", "itemSelectedCase");
            Build.Set(details, ("nameText", Text("Worker Name", selected.transform)), ("descriptionText", Text("Worker Description", selected.transform)),
                ("hireAsCashierButton", DeskButton("Hire As Cashier", selected.transform, details.HireAsCashier)),
                ("hireAsRestockerButton", DeskButton("Hire As Restocker", selected.transform, details.HireAsRestocker)),
                ("fireButton", DeskButton("Fire Worker", selected.transform, details.Fire)));
            GameObject item = Prefab("Worker Item", prefab =>
            {
                prefab.AddComponent<NetworkObject>();
                Build.Add<WorkerItem>(prefab, ("nameText", Text("Worker Item Name", prefab.transform)));
            });
            Container<ContainerForWorkerItems>("Workers", application, ComputerApplicationId.Worker, computer, target, item, details, ("workerItemDetails", details));
            Build.Set(application, ("workerItemDetails", details));
            return application;
        }

        /// <summary>
        /// Builds the click and collect app; besides the selection cases, its details get two more
        /// Case children, Full Version and Demo, directly under the details object.
        /// </summary>
        private static ComputerApplication ClickAndCollectApplication(Computer computer, MultiplayerInteractionTarget target, Transform screen)
        {
            var application = Application<ClickAndCollectApplication>("Click and Collect Application", screen);
            var details = Details<ClickAndCollectItemDetails>("Click and Collect Details", application, ComputerApplicationId.ClickAndCollect, computer, target,
                out Case selected, "Order", "noItemSelectedCase", "itemSelectedCase");
            Build.Set(details, ("nameText", Text("Order Name", selected.transform)), ("descriptionText", Text("Order Description", selected.transform)),
                ("acceptButton", DeskButton("Accept Order", selected.transform, details.Accept)),
                ("fullVersionCase", Build.Add<Case>("Full Version", details.transform)), ("demoCase", Build.Add<Case>("Demo", details.transform)));
            GameObject item = Prefab("Click and Collect Item", prefab =>
            {
                prefab.AddComponent<NetworkObject>();
                // Each order item has two indicator objects, New and Processing, as plain
                // children.
                Build.Add<ClickAndCollectItem>(prefab, ("nameText", Text("Order Item Name", prefab.transform)),
                    ("pillWithNewIndicator", Build.Object("New", prefab.transform)), ("pillWithProcessingIndicator", Build.Object("Processing", prefab.transform)));
            });
            // Both the Orders pill and its count are passed as extra values, so they are set on
            // the container in the same call that links the details.
            Container<ContainerForClickAndCollectItems>("Orders", application, ComputerApplicationId.ClickAndCollect, computer, target, item, details,
                ("clickAndCollectItemDetails", details), ("pill", Build.Object("Orders Pill", application.transform)),
                ("pillCount", Text("Orders Pill Count", application.transform)));
            Build.Set(application, ("clickAndCollectItemDetails", details));
            return application;
        }

        /// <summary>An application: hidden until the computer launches it.</summary>
        private static T Application<T>(string name, Transform screen) where T : ComputerApplication
        {
            // The CanvasGroup is added with the application so that Details can hand it to the
            // details as canvasGroup; the type argument picks which ComputerApplication subclass
            // is added.
            return Hidden(Build.Object(name, screen, typeof(CanvasGroup), typeof(T))).GetComponent<T>();
        }

        /// <summary>The details of the selected item: one case shown while nothing is selected, the other while one is.</summary>
        private static T Details<T>(string name, ComputerApplication application, ComputerApplicationId id, Computer computer,
            MultiplayerInteractionTarget target, out Case selected, string what, string noneField = "noInvoiceSelected",
            string selectedField = "invoiceSelectedCase") where T : ItemDetails
        {
            // The common fields are set first; the scroll rect is a sibling of the details under
            // the application, and each call makes its own.
            var details = Build.Add<T>(name, application.transform, ("computerApplicationId", id), ("computer", computer),
                ("multiplayerInteractionTarget", target), ("canvasGroup", application.GetComponent<CanvasGroup>()),
                ("scrollRect", Build.Add<ScrollRect>(name + " Scroll", application.transform)));
            // The none case gets one text; the selected case is handed back empty through the out
            // parameter, so the caller adds its own texts and buttons to it.
            Case none = Build.Add<Case>("No " + what + " Selected", details.transform);
            Text("No " + what + " Selected Text", none.transform, "computer.nothing-selected");
            selected = Build.Add<Case>(what + " Selected", details.transform);
            // The two field names differ per application, which is why they are parameters; for
            // example, what "Loan" with noLoanItemSelected and loanItemSelected yields cases No
            // Loan Selected and Loan Selected stored in those two fields.
            Build.Set(details, (noneField, none), (selectedField, selected));
            return details;
        }

        /// <summary>The list of an application's items, spawned from the item prefab.</summary>
        private static T Container<T>(string name, ComputerApplication application, ComputerApplicationId id, Computer computer,
            MultiplayerInteractionTarget target, GameObject itemPrefab, ItemDetails details, params (string field, object value)[] values) where T : ContainerForItems
        {
            // The common fields are set first and the caller's extra values after, so an extra
            // value with the same name as a common field overrides it.
            var container = Build.Add<T>(name, application.transform, ("computerApplicationId", id), ("computer", computer),
                ("multiplayerInteractionTarget", target), ("itemPrefab", itemPrefab));
            Build.Set(container, values);
            // Links the details back to the container, while callers also pass the details in
            // through the values; the two refer to each other, and Details has to be built before
            // Container.
            Build.Set(details, ("containerForItems", container));
            return container;
        }

        /// <summary>A button of the desk's screen: its click calls a method of an object of the desk (kept in the spawned copy).</summary>
        private static Button DeskButton(string name, Transform parent, UnityAction call)
        {
            // The button's name doubles as its label, so Pay Invoice is labelled Pay Invoice.
            var button = Build.Add<Button>(name, parent);
            UnityEventTools.AddPersistentListener(button.onClick, call);
            Text(name + " Label", button.transform, name);
            return button;
        }
    }
}
