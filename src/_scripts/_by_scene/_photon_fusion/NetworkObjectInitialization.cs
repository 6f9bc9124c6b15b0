/*
 * Spawns the store's networked objects on the server when a store session starts. Start spawns the
 * scenario and brand objects and fills their networked fields from persistence inside the
 * pre-spawn callback. When nothing is stored, it falls back to the serialized scenario id and
 * content source and saves that fallback. OnInitializeInStore then spawns one prefab instance at
 * every scene marker of each marker type, one progression object per extension progression,
 * store-wide objects such as pricing and statistics, and finally furniture. Furniture spawning
 * waits asynchronously for the furniture spawner, places initial shelves and cash registers once
 * per save, and replays saved furniture.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using Fusion;
using Produktivkeller.SimpleLogging;
using Produktivkeller.SimpleUiKit.Core.Loading_Screen;
using Produktivkeller.SimpleCodePatterns.Singleton;
using Produktivkeller.SimpleLocalization.Unity.Core;
using Produktivkeller.SimpleUiKit.Core.Notifications;
using _modules._simple_fusion._scripts._core;
using JaldaLor.ShopSimulatorModding.Brand;
using JaldaLor.ShopSimulatorModding.Configuration;
using JaldaLor.ShopSimulatorModding.Delivery;
using JaldaLor.ShopSimulatorModding.Environment;
using JaldaLor.ShopSimulatorModding.Extensions;
using JaldaLor.ShopSimulatorModding.Furniture;
using JaldaLor.ShopSimulatorModding.Progression;
using Unity.VisualScripting;
using UnityEngine;
using Zenject;
using _scripts._by_scene._store._brand;
using _scripts._by_scene._store._checking;
using _scripts._by_scene._store._delivery;
using _scripts._by_scene._store._progression;
using _scripts._by_scene._store._scenario;
using _scripts._by_scene._scenario_selection;
using _scripts._by_scene._store._common;
using _scripts._demo;
using _scripts._save_system;
using _scripts._tools;
using DailyPriceChanges = _scripts._by_scene._store._daily_price_changes.DailyPriceChanges;

namespace _scripts._by_scene._photon_fusion
{
    public class NetworkObjectInitialization : MonoBehaviourInStore
    {
        /// <summary>
        /// Used when persistence holds no scenario id or no content source, and then written back
        /// to persistence as the chosen scenario.
        /// </summary>
        [SerializeField] [Header("Fallback")] string fallbackScenarioId;
        [SerializeField] ContentSource fallbackContentSource;
        
        [SerializeField] [Header("Prefabs")] GameObject deskPrefab;
        [SerializeField] GameObject boxSpawnPositionPrefab;
        [SerializeField] GameObject pricingPrefab;
        [SerializeField] GameObject dailyPriceChangesPrefab;
        [SerializeField] GameObject entrySignPrefab;
        [SerializeField] GameObject customerSpawnerPrefab;
        [SerializeField] GameObject storeEntryPrefab;
        [SerializeField] GameObject staffChairPrefab;
        [SerializeField] GameObject furnitureSpawnerPrefab;
        [SerializeField] GameObject scenarioInStorePrefab;
        [SerializeField] GameObject brandInStorePrefab;
        [SerializeField] GameObject extensionProgressionInStorePrefab;
        [SerializeField] GameObject officeInStorePrefab;
        [SerializeField] GameObject statisticsPrefab;
        [SerializeField] GameObject questsPrefab;
        [SerializeField] GameObject trashBinPrefab;
        [SerializeField] GameObject clickAndCollectTableInStorePrefab;
        
        [Inject] FusionCore _fusionCore;
        [Inject] Persistence _persistence;

        void Start()
        {
            // Only the server spawns network objects; clients receive them through Fusion's
            // replication.
            if (!_fusionCore.IsServer) return;
            
            // The callback runs before the object finishes spawning, so ScenarioId is part of its
            // initial networked state. The initializer evaluates GetScenarioId before
            // GetContentSource, and either may write the fallback scenario to persistence.
            _fusionCore.NetworkRunner.Spawn(scenarioInStorePrefab, null, null, null,
                (runner, o) =>
                {
                    o.GetComponent<ScenarioInStore>().ScenarioId = new ScenarioId
                    {
                        id = GetScenarioId(),
                        contentSource = GetContentSource()
                    };
                });
            
            // Brand color, logo and shop name come from the save and are set before spawn in the
            // same way.
            _fusionCore.NetworkRunner.Spawn(brandInStorePrefab, null, null, null,
                (runner, o) =>
                {
                    var brandInStore = o.GetComponent<BrandInStore>();
                    brandInStore.Color = _persistence.GetColor();
                    brandInStore.LogoId = _persistence.GetLogoId();
                    brandInStore.ShopName = _persistence.GetShopName();
                });
        }

        /// <summary>
        /// Returns the stored content source, replaced by the fallback when it is None or when the
        /// editor override below applies.
        /// </summary>
        ContentSource GetContentSource()
        {
            var contentSource = _persistence.GetContentSource();
            
            // In the editor, a fallback of Nextcloud overrides whatever is stored, without saving
            // anything.
            if (Application.isEditor && fallbackContentSource == ContentSource.Nextcloud)
                return ContentSource.Nextcloud;
            
            // None means no scenario source was chosen, so the fallback is used and saved with
            // SetScenario and Save so later reads find it.
            if (contentSource == ContentSource.None)
            {
                contentSource = fallbackContentSource;
                _persistence.SetScenario(fallbackScenarioId, fallbackContentSource, "Fallback");
                _persistence.Save();
                SLog.Debug("Content source was None, using fallback content source. \n" +
                            $"contentSource: [{contentSource}] \n" +
                            $"fallbackScenarioId: [{fallbackScenarioId}] \n" +
                            $"fallbackContentSource: [{fallbackContentSource}]");
            }
            return contentSource;
        }

        /// <summary>
        /// Follows the same fallback pattern as GetContentSource but triggers on null, empty or
        /// whitespace ids; for example, an id of "  " yields fallbackScenarioId and saves it.
        /// </summary>
        string GetScenarioId()
        {
            var scenarioId = _persistence.GetScenarioId();
            
            if (string.IsNullOrWhiteSpace(scenarioId))
            {
                scenarioId = fallbackScenarioId;
                _persistence.SetScenario(fallbackScenarioId, fallbackContentSource, "Fallback");
                _persistence.Save();
                SLog.Debug("Scenario ID was empty or whitespace, using fallback scenario ID. \n" +
                            $"scenarioId: [{scenarioId}] \n" +
                            $"fallbackScenarioId: [{fallbackScenarioId}] \n" +
                            $"fallbackContentSource: [{fallbackContentSource}]");
            }
            return scenarioId;
        }

        /// <summary>
        /// Spawns on the server in a fixed order. Furniture comes last because it needs the
        /// furniture spawner spawned just before it.
        /// </summary>
        protected override void OnInitializeInStore()
        {
            if (!_fusionCore.IsServer) return;
            
            // Each call spawns the prefab once per marker of that type; a marker type with no
            // instances spawns nothing.
            Spawn<DeskMarker>(deskPrefab);
            Spawn<BoxSpawnMarker>(boxSpawnPositionPrefab);
            Spawn<EntrySignMarker>(entrySignPrefab);
            Spawn<CustomerSpawnMarker>(customerSpawnerPrefab);
            Spawn<StoreEntryMarker>(storeEntryPrefab);
            Spawn<ClickAndCollectTableMarker>(clickAndCollectTableInStorePrefab);
            Spawn<TrashBinMarker>(trashBinPrefab);
            Spawn<StaffChairMarker>(staffChairPrefab);
            Spawn<JaldaLor.ShopSimulatorModding.Office.Office>(officeInStorePrefab);
            
            // Stored statically so ExtensionProgressionInStore can reach it. When no
            // ExtensionProgressions object exists, no progression objects are spawned.
            ExtensionProgressionInStore.ExtensionProgressions = FindObjectOfType<ExtensionProgressions>();
            if (ExtensionProgressionInStore.ExtensionProgressions)
            {
                // Passing true includes inactive ExtensionProgression objects. In demo builds, ids
                // missing from the demo configuration are skipped.
                foreach (var key in FindObjectsOfType<ExtensionProgression>(true))
                {
                    if (Demo.IsDemo && !_scripts._by_scene._store._common._demo.DemoConfiguration.ExtensionProgressionIds.Contains(key.GetId()))
                        continue;
                    
                    // Spawned without a position. Apply copies in the progression's data, and the
                    // static lookup maps each source progression to its networked counterpart.
                    var extensionProgressionInStore = _fusionCore.NetworkRunner.Spawn(extensionProgressionInStorePrefab, null, null, null)
                        .GetComponent<ExtensionProgressionInStore>();
                    extensionProgressionInStore.Apply(key);
                    ExtensionProgressionInStore.ExtensionProgressionInStoreByExtensionProgression.Add(key, extensionProgressionInStore);
                }
            }
            
            _fusionCore.NetworkRunner.Spawn(pricingPrefab, null, null, null);
            _fusionCore.NetworkRunner.Spawn(dailyPriceChangesPrefab, null, null, null);
            _fusionCore.NetworkRunner.Spawn(furnitureSpawnerPrefab, null, null, null);
            _fusionCore.NetworkRunner.Spawn(statisticsPrefab, null, null, null);
            _fusionCore.NetworkRunner.Spawn(questsPrefab, null, null, null);
            // Initial shelves and registers are placed only until persistence records that they
            // were spawned, while saved furniture is replayed on every load. Both methods are
            // async void and are not awaited, so they run concurrently after this method returns.
            if (!_persistence.InitialFurnitureWasSpawned())
                SpawnInitialFurniture();
            SpawnSavedFurniture();
        }

        /// <summary>
        /// Polls every 100 ms until FurnitureSpawner.Instance exists, spawns the initial furniture,
        /// then records this in persistence so the check in OnInitializeInStore skips it next time.
        /// </summary>
        async void SpawnInitialFurniture()
        {
            while (FurnitureSpawner.Instance == null)
                await Task.Delay(100);
        
            SpawnInitialShelves();
            SpawnInitialCashRegisters();
            
            _persistence.RememberThatInitialFurnitureWasSpawned();
        }

        /// <summary>
        /// Spawns one shelf per InitialShelfMarker, using the furniture id of the shelf the marker
        /// references and only the marker's yaw. The empty last argument differs from saved
        /// furniture, which passes its saved key.
        /// </summary>
        void SpawnInitialShelves()
        {
            foreach (var initialMarker in FindObjectsOfType<InitialShelfMarker>())
            {
                Transform markerTransform = initialMarker.transform;
                string furnitureId = initialMarker.GetShelf().GetComponent<Furniture>().GetId();

                FurnitureSpawner.Instance.Spawn(
                    furnitureId, 
                    markerTransform.position, 
                    markerTransform.localRotation.eulerAngles.y, 
                    "");
            }
        }

        /// <summary>
        /// Every CashRegisterMarker gets the same cash register furniture id, taken from
        /// contentProvider, at the marker's position and yaw.
        /// </summary>
        void SpawnInitialCashRegisters()
        {
            foreach (var marker in FindObjectsOfType<CashRegisterMarker>())
            {
                Transform markerTransform = marker.transform;
                
                FurnitureSpawner.Instance.Spawn(
                    contentProvider.GetCashRegister().GetComponent<Furniture>().id,
                    markerTransform.position, 
                    markerTransform.localRotation.eulerAngles.y,
                    "");
            }
        }

        /// <summary>
        /// Iterates over a copy of the saved furniture map so the awaits inside the loop do not
        /// enumerate a collection that spawning might change. Each entry spawns with its saved id,
        /// position and yaw, passes its dictionary key through, and then waits 20 ms; 50 saved
        /// pieces take about one second.
        /// </summary>
        async void SpawnSavedFurniture()
        {
            while (FurnitureSpawner.Instance == null)
                await Task.Delay(100);

            Dictionary<string, FurnitureData> allFurnitureData =
                new Dictionary<string, FurnitureData>(_persistence.GetAllFurnitureData());

            foreach (var kvp in allFurnitureData)
            {
                FurnitureData data = kvp.Value;
                FurnitureSpawner.Instance.Spawn(
                    data.furnitureId, data.position, data.yRotation, kvp.Key);

                await Task.Delay(20);
            }
        }

        /// <summary>
        /// Uses each marker's world position and rotation; markers of type T in any loaded scene
        /// are used.
        /// </summary>
        void Spawn<T>(GameObject prefab) where T : MonoBehaviour
        {
            foreach (var obj in FindObjectsOfType<T>())
            {
                _fusionCore.NetworkRunner.Spawn(prefab, obj.transform.position, obj.transform.rotation);
            }
        }
    }
    
    /// <summary>
    /// Reparents its object under the injected NetworkObjectInitialization's transform once the
    /// store initializes, which groups spawned network objects in the hierarchy.
    /// </summary>
    public class SetNetworkObjectInitializationAsParent : NetworkBehaviourInStore
    {
        [Inject] NetworkObjectInitialization _networkObjectInitialization;

        protected override void OnInitializeInStore()
        {
            transform.SetParent(_networkObjectInitialization.transform);
        }
    }
}
