/*
 * Spawns placed furniture as networked objects on the state authority. The furniture type is
 * chosen by which component its content prefab carries, and that type picks one of four prefabs.
 * The id, position, Y rotation and unique id are set in the pre-spawn callback, so
 * FurnitureInStore sees them when it initializes. Each successful spawn then refreshes the
 * furniture count in the statistics.
 */
using System;
using _scripts._by_scene._store._article;
using _scripts._by_scene._store._common;
using _scripts._by_scene._store._statistics;
using _scripts._save_system;
using Fusion;
using JaldaLor.ShopSimulatorModding.Cash_Register;
using JaldaLor.ShopSimulatorModding.Shelf;
using UnityEngine;
using Zenject;

namespace _scripts._by_scene._store._delivery
{
    public class FurnitureSpawner : NetworkBehaviourInStore
    {
        [SerializeField] private NetworkObject shelfPrefab;
        [SerializeField] private NetworkObject decorationPrefab;
        [SerializeField] private NetworkObject cashRegisterPrefab;
        [SerializeField] private NetworkObject advertisementPrefab;

        /// <summary>
        /// Set during initialization; the last spawner to initialize wins.
        /// </summary>
        public static FurnitureSpawner Instance { get; private set; }
        
        [Inject] private ContentProvider _contentProvider;

        protected override void OnInitializeInStore()
        {
            Instance = this;
        }

        public void Spawn(string furnitureId, Vector3 position,
            float yRotation, string guid = "")
        {
            if (!HasStateAuthority)
            {
                return;
            }

            FurnitureType furnitureType = GetFurnitureType(furnitureId);
            // Content whose prefab has none of the four known components is ignored, so
            // GetPrefabForType never receives None from this path.
            if (furnitureType == FurnitureType.None)
            {
                return;
            }

            SpawnFurniture(furnitureType, furnitureId, position, yRotation, guid);

            // update statistics.
            // statistics are network behaviours which are only available on master and not on clients
            Statistics.Instance.UpdateFurnitureCount();
        }

        private void SpawnFurniture(FurnitureType type, string furnitureId, Vector3 position, float yRotation, string guid)
        {
            var networkObject = GetPrefabForType(type);

            // Spawned with no position or rotation; placement comes from the networked Position
            // and YRotation that FurnitureInStore applies.
            Runner.Spawn(networkObject, null, null, null, (_, n) =>
            {
                FurnitureInStore furnitureInStore = n.GetComponent<FurnitureInStore>();
                InitializeFurniture(furnitureInStore, furnitureId, position, yRotation, guid);
            });
        }

        /// <summary>
        /// The default case, which includes None, throws an ArgumentException.
        /// </summary>
        private NetworkObject GetPrefabForType(FurnitureType type)
        {
            return type switch
            {
                FurnitureType.Shelf => shelfPrefab,
                FurnitureType.Decoration => decorationPrefab,
                FurnitureType.Advertisement => advertisementPrefab,
                FurnitureType.CashRegister => cashRegisterPrefab,
                _ => throw new ArgumentException("Invalid furniture type")
            };
        }

        private void InitializeFurniture(FurnitureInStore furnitureInStore, string furnitureId, Vector3 position, float yRotation, string guid)
        {
            furnitureInStore.FurnitureId = furnitureId;
            furnitureInStore.Position = position;
            furnitureInStore.YRotation = yRotation;
            // An empty guid means new furniture and gets a fresh one; a saved guid is reused so
            // the save record keeps its key.
            furnitureInStore.uniqueId = string.IsNullOrEmpty(guid) ? Persistence.GenerateGuid() : guid;
        }

        private FurnitureType GetFurnitureType(string furnitureId)
        {
            // The checks run in a fixed order, so content that carries both an Advertisement and a
            // Shelf component counts as an advertisement.
            var furniture = _contentProvider.GetFurniture(furnitureId);
            if (furniture.GetComponent<JaldaLor.ShopSimulatorModding.Furniture.Advertisement>() != null)
            {
                return FurnitureType.Advertisement;
            }
            if (furniture.GetComponent<JaldaLor.ShopSimulatorModding.Furniture.Decoration>() != null)
            {
                return FurnitureType.Decoration;
            }
            if (furniture.GetComponent<Shelf>() != null)
            {
                return FurnitureType.Shelf;
            }
            if (furniture.GetComponent<CashRegister>() != null)
            {
                return FurnitureType.CashRegister;
            }
            return FurnitureType.None;
        }
    }
}
