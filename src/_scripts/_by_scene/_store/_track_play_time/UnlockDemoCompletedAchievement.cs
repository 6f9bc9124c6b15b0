using System.Collections;
using System.Linq;
using _scripts._by_scene._store._common;
using _scripts._by_scene._store._computer._licenses_application;
using _scripts._demo;
using Fusion;
using Platform;
using UnityEngine;

namespace _scripts._by_scene._store._track_play_time
{
    public class UnlockDemoCompletedAchievement : MonoBehaviourInStore
    {
        private LicenseApplication _licenseApplication;

        protected override void OnInitializeInStore()
        {
            if (!Demo.IsDemo)
            {
                return;
            }

            StartCoroutine(CheckForCompletion());
        }

        /// <summary>
        /// Polls once per second until every license from the content provider is unlocked, then
        /// stops itself.
        /// </summary>
        private IEnumerator CheckForCompletion()
        {
            while (true)
            {
                // We're going to check this every second as it is the most performant and simple way to do it.
                yield return new WaitForSeconds(1);
                
                if (!_licenseApplication)
                {
                    _licenseApplication = FindObjectOfType<LicenseApplication>();
                }
                
                // Check if all licenses have been unlocked in the demo.
                bool allLicensesUnlocked = false;
                // Object is checked too, since UnlockedLicenseIds is only readable once the
                // network object has spawned.
                if (_licenseApplication && _licenseApplication.Object)
                {
                    // With an empty license list, All returns true, so the achievement unlocks on
                    // the first check.
                    allLicensesUnlocked = contentProvider
                        .GetAllLicenses()
                        .All(l => _licenseApplication.UnlockedLicenseIds.Contains(l.GetId()));
                }

                if (allLicensesUnlocked)
                {
                    Unlock();

                    // Stop all coroutines, so we no longer do this checking.
                    StopAllCoroutines();
                }
            }
        }
        
        private void Unlock()
        {
            // Early return in case the platform provider is currently null - it happens on leave from scene.
            if (!PlatformProvider<IAchievementProvider>.HasPlatformInstance)
            {
                return;
            }

            PlatformProvider<IAchievementProvider>.PlatformInstance.SetAchievementProgress(
                "demo-completed",
                1,
                0,
                0);
        }
    }
}
