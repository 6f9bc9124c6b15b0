/*
 * Unlocks each license in DemoConfiguration.LicenseIds through persistence and notifies every
 * player through an RPC when a PlayerManager was injected. Initialization publishes the component
 * as the static Instance, which stays null until the store has initialized it.
 */
using _modules._simple_fusion._scripts._player;
using _scripts._save_system;

namespace _scripts._by_scene._store._common._demo;

using Zenject;

public class UnlockAllDemoLicences : MonoBehaviourInStore
{
    public static UnlockAllDemoLicences Instance;

    [InjectOptional]
    private PlayerManager _playerManager;
    
    [Inject]
    private Persistence _persistence;

    protected override void OnInitializeInStore()
    {
        Instance = this;
    }

    public void DoIt()
    {
        foreach (var id in DemoConfiguration.LicenseIds)
        {
            var license = contentProvider.GetLicense(id);
            
            // PlayerManager is optional, so without it the licenses are unlocked with no
            // notification.
            if (_playerManager)
            {
                foreach (var player in _playerManager.GetAllPlayers())
                {
                    player.GetComponent<PlayerNotificationRPC>().RPC_ShowNotification_LicenseUnlocked(id);
                }
            }
            
            _persistence.Unlock(license);
        }
    }
}
