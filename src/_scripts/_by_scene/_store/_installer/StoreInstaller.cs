/*
 * Zenject scene installer for the store. It registers the scene's singleton components and its
 * signals with the container before anything in the scene is injected. Each component binding
 * finds the existing instance in the scene hierarchy, inactive objects included, and shares that
 * one instance with every consumer, such as the OnScreenControls field in
 * FurnitureEditingActivity. The signal declarations let publishers fire store events whether or
 * not anyone subscribes. It also resets the Steam rich presence to no activity during
 * installation.
 */
using _modules._simple_fusion._scripts._player;
using _scripts._by_scene._common._rich_presence;
using _scripts._by_scene._photon_fusion;
using _scripts._by_scene._photon_fusion._proximity_voice_chat;
using _scripts._by_scene._store._article;
using _scripts._by_scene._store._brand;
using _scripts._by_scene._store._character_selection;
using _scripts._by_scene._store._checking;
using _scripts._by_scene._store._click_and_collect;
using _scripts._by_scene._store._clock;
using _scripts._by_scene._store._common._demo;
using _scripts._by_scene._store._computer._invoices_application;
using _scripts._by_scene._store._customer;
using _scripts._by_scene._store._daily_price_changes;
using _scripts._by_scene._store._emoji_queue;
using _scripts._by_scene._store._end_of_day._end_of_day_hint;
using _scripts._by_scene._store._end_of_day._end_of_day_screen;
using _scripts._by_scene._store._entry_sign;
using _scripts._by_scene._store._input;
using _scripts._by_scene._store._license;
using _scripts._by_scene._store._loans;
using _scripts._by_scene._store._localization;
using _scripts._by_scene._store._menu;
using _scripts._by_scene._store._money;
using _scripts._by_scene._store._on_screen_controls;
using _scripts._by_scene._store._player_list;
using _scripts._by_scene._store._pricing;
using _scripts._by_scene._store._price_fluctuation;
using _scripts._by_scene._store._progression;
using _scripts._by_scene._store._quest;
using _scripts._by_scene._store._quest._pointers;
using _scripts._by_scene._store._shop_level;
using _scripts._by_scene._store._statistics;
using _scripts._by_scene._store._time;
using _scripts._by_scene._store._ui;
using _scripts._by_scene._store._worker;
using _scripts._custom_settings._currency;
using System.Reflection;
using _scripts._by_scene._store._todo_list;
using _scripts._by_scene._store._tutorial;
using _scripts._by_scene._store;
using Produktivkeller.SimpleAudioSolution.Access;
using Produktivkeller.SimpleLogging;
using Zenject;

namespace _scripts._by_scene._store._installer
{
    public class StoreInstaller : MonoInstaller
    {
        /// <summary>
        /// In a static field initializer the current method is the static constructor, so the
        /// logger is named after StoreInstaller.
        /// </summary>
        private static readonly ILog Log = LogManager.GetLogger(MethodBase.GetCurrentMethod()?.DeclaringType);

        /// <summary>
        /// Zenject calls this when the scene context is built. Resolving a type that is not bound
        /// here throws, so every injected store type must be registered in this method.
        /// </summary>
        public override void InstallBindings()
        {
            Log.Debug("Installing Bindings ...");

            // Passing true includes inactive objects, so UI hidden at scene start is still found.
            // AsSingle gives every injection the same instance. A component missing from the scene
            // fails only when something first requests it.
            Container.Bind<FirstPersonPointer>().FromComponentInHierarchy(true).AsSingle();
            Container.Bind<SpawnNetworkedUiElements>().FromComponentInHierarchy(true).AsSingle();
            Container.Bind<ContentProvider>().FromComponentInHierarchy(true).AsSingle();
            Container.Bind<NetworkObjectInitialization>().FromComponentInHierarchy(true).AsSingle();
            Container.Bind<PriceArticleDialog>().FromComponentInHierarchy(true).AsSingle();
            // These are the on-screen controls that FurnitureEditingActivity shows and hides while
            // furniture is being edited.
            Container.Bind<OnScreenControls>().FromComponentInHierarchy(true).AsSingle();
            Container.Bind<OpenMenuByKeyWhenAllowed>().FromComponentInHierarchy(true).AsSingle();
            Container.Bind<CheckingCanvas>().FromComponentInHierarchy(true).AsSingle();
            Container.Bind<TutorialDialog>().FromComponentInHierarchy(true).AsSingle();
            Container.Bind<DemoEndDialog>().FromComponentInHierarchy(true).AsSingle();
            Container.Bind<ProximityVoiceChatUi>().FromComponentInHierarchy(true).AsSingle();
            Container.Bind<EndOfDayHint>().FromComponentInHierarchy(true).AsSingle();
            Container.Bind<EndOfDayDialog>().FromComponentInHierarchy(true).AsSingle();
            Container.Bind<LevelUpHint>().FromComponentInHierarchy(true).AsSingle();
            Container.Bind<QuestProgress>().FromComponentInHierarchy(true).AsSingle();
            Container.Bind<ContentLocalization>().FromComponentInHierarchy(true).AsSingle();
            Container.Bind<EmojiAnimationQueue>().FromComponentInHierarchy(true).AsSingle();
            // All callers share this one hold-to-confirm ring, so its Disable callback check is
            // what keeps one caller from clearing another caller's registration.
            Container.Bind<HoldToInteract>().FromComponentInHierarchy(true).AsSingle();
            Container.Bind<ClickAndCollectOrders>().FromComponentInHierarchy(true).AsSingle();
            Container.Bind<ClickAndCollectOverlay>().FromComponentInHierarchy(true).AsSingle();

            Container.Bind<WorkerAssignment>().FromComponentInHierarchy(true).AsSingle();

            // Customer and per-trip article limits are also taken from scene objects rather than
            // created here.
            Container.Bind<CustomerLimit>().FromComponentInHierarchy(true).AsSingle();
            Container.Bind<ArticleLimitPerShoppingTrip>().FromComponentInHierarchy(true).AsSingle();
            
            Container.Bind<PlayerListDialog>().FromComponentInHierarchy(true).AsSingle();
            
            // The character selection object, its pivot and its camera each resolve to their own
            // scene instance.
            Container.Bind<CharacterSelection>().FromComponentInHierarchy(true).AsSingle();
            Container.Bind<CharacterSelectionPivot>().FromComponentInHierarchy(true).AsSingle();
            Container.Bind<CharacterSelectionCamera>().FromComponentInHierarchy(true).AsSingle();
            
            Container.Bind<Pointers>().FromComponentInHierarchy(true).AsSingle();

            Container.Bind<TodoList>().FromComponentInHierarchy(true).AsSingle();

            Container.Bind<LicenseManager>().FromComponentInHierarchy(true).AsSingle();

            Container.Bind<SfxAudioMixerGroupProvider>().FromComponentInHierarchy(true).AsSingle();
            
            // Each signal must be declared before it is subscribed to or fired, since Zenject
            // rejects undeclared signals. OptionalSubscriber means firing one with no listeners is
            // accepted.
            Container.DeclareSignal<PricePerArticleChangedSignal>().OptionalSubscriber();
            Container.DeclareSignal<PurchasePricesChangedSignal>().OptionalSubscriber();
            Container.DeclareSignal<MarketPricesChangedSignal>().OptionalSubscriber();
            Container.DeclareSignal<PricesResetSignal>().OptionalSubscriber();
            
            // Accent colour, logo and shop name changes each have their own signal type, so a
            // subscriber can listen to just one of them.
            Container.DeclareSignal<AccentColorChangedSignal>().OptionalSubscriber();
            Container.DeclareSignal<LogoChangedSignal>().OptionalSubscriber();
            Container.DeclareSignal<ShopNameChangedSignal>().OptionalSubscriber();

            Container.DeclareSignal<MoneyChangedSignal>().OptionalSubscriber();

            // The time signals are separate types, so a listener for HourChangedSignal receives no
            // day or end-of-day events.
            Container.DeclareSignal<EndOfDaySignal>().OptionalSubscriber();
            Container.DeclareSignal<DayChangedSignal>().OptionalSubscriber();
            Container.DeclareSignal<HourChangedSignal>().OptionalSubscriber();
            
            Container.DeclareSignal<ExtensionProgressionStateChangedSignal>().OptionalSubscriber();
            Container.DeclareSignal<ShopLevelChangedSignal>().OptionalSubscriber();
            Container.DeclareSignal<StatisticsChangedSignal>().OptionalSubscriber();

            Container.DeclareSignal<QuestChangedSignal>().OptionalSubscriber();

            Container.DeclareSignal<ShopIsOpenChanged>().OptionalSubscriber();

            Container.DeclareSignal<ClickAndCollectOrdersChangedSignal>().OptionalSubscriber();

            Container.DeclareSignal<DailyInvoicesChangedSignal>().OptionalSubscriber();
            Container.DeclareSignal<ActiveLoansUpdatedSignal>().OptionalSubscriber();

            Container.DeclareSignal<CurrencyChangedSignal>().OptionalSubscriber();

            Container.DeclareSignal<AlreadySeenShopItemsChangedSignal>().OptionalSubscriber();
            
            // This runs during installation, so the Steam presence is reset each time this scene's
            // context is built.
            RichPresenceOnSteam.ShowNoActivity();
        }
    }
}
