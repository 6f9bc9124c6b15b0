/*
 * In demo mode, waits until every license from the content provider is unlocked and then shows the
 * demo end dialog once per session. A coroutine polls every five seconds and finds the
 * LicenseApplication and StationaryActivity in the scene when it needs them. Once the licenses are
 * complete it runs OpenDialogAsSoonAsPossible inline. That waits for a free moment, waits three
 * more minutes, checks for a free moment again and shows the dialog. Outside demo mode nothing is
 * started.
 */
using System.Collections;
using _modules._simple_fusion._scripts._player;
using _scripts._by_scene._store._character_selection;
using _scripts._by_scene._store._computer._licenses_application;
using _scripts._by_scene._store._time;
using _scripts._demo;
using _scripts._tools;
using Fusion;
using Produktivkeller.SimpleLogging;
using JaldaLor.ShopSimulatorModding.License;
using UnityEngine;
using Zenject;

namespace _scripts._by_scene._store._common._demo
{
    public class OpenDemoEndDialog : MonoBehaviourInStore
    {
        [Inject]
        private PlayerManager _playerManager;
        
        [Inject]
        private InteractionBlocker _interactionBlocker;
        
        [Inject]
        private DemoEndDialog _demoEndDialog;
        
        [Inject]
        private CharacterSelection _characterSelection;

        private LicenseApplication _licenseApplication;
        
        private StationaryActivity _stationaryActivity;
        
        /// <summary>
        /// Set only after Show, and that ends the polling loop.
        /// </summary>
        private bool _wasDialogSeenDuringThisSession;
        private bool _isDialogOpeningInProgress;

        protected override void OnInitializeInStore()
        {
            if (!Demo.IsDemo)
            {
                SLog.Debug("OpenDemoEndDialog initialization skipped: Not in demo mode");
                return;
            }

            SLog.Debug("OpenDemoEndDialog initialized: Starting completion check coroutine");
            StartCoroutine(CheckForCompletion());
        }
        
        private IEnumerator CheckForCompletion()
        {
            while (!_wasDialogSeenDuringThisSession)
            {
                // The wait comes before each check, so the first check runs 5 seconds after
                // initialization.
                yield return new WaitForSeconds(5f);

                // Searched again on each pass until found, since the object may appear only later.
                if (!_licenseApplication)
                {
                    _licenseApplication = FindObjectOfType<LicenseApplication>();
                    SLog.Debug($"LicenseApplication search result: Found: [{_licenseApplication != null}]");
                }
                
                if (_stationaryActivity == null)
                {
                    _stationaryActivity = FindObjectOfType<StationaryActivity>();
                    SLog.Debug($"StationaryActivity search result: Found: [{_stationaryActivity != null}]");
                }
                
                // If the LicenseApplication is missing or its network Object does not exist yet,
                // the license check is skipped and counts as passed.
                var hasRequiredLicenses = true;
                
                if (_licenseApplication && _licenseApplication.Object)
                {
                    // Checks every license the content provider lists, not only
                    // DemoConfiguration.LicenseIds.
                    foreach (var license in contentProvider.GetAllLicenses())
                    {
                        if (!_licenseApplication.UnlockedLicenseIds.Contains(license.GetId()))
                        {
                            hasRequiredLicenses = false;
                            break;
                        }
                    }
                    
                    SLog.Debug($"License check result: HasRequiredLicenses: [{hasRequiredLicenses}], UnlockedLicenseCount: [{_licenseApplication.UnlockedLicenseIds.Count}]");
                }
                
                if (!hasRequiredLicenses || !_demoEndDialog)
                {
                    SLog.Debug($"OpenDemoEndDialog conditions not met: HasRequiredLicenses: [{hasRequiredLicenses}], DemoEndDialogExists: [{_demoEndDialog != null}]");
                    // Goes back to the loop head, which waits another 5 seconds.
                    continue;
                }
                
                if (!_isDialogOpeningInProgress && !_wasDialogSeenDuringThisSession)
                {
                    SLog.Debug($"OpenDemoEndDialog conditions met: Attempting to open dialog");
                    // Unity runs the nested enumerator to its end before this loop continues, and
                    // by then the loop condition ends the polling.
                    yield return OpenDialogAsSoonAsPossible();
                }
            }
        }
        
        private IEnumerator OpenDialogAsSoonAsPossible()
        {
            // A free moment means no dialog or common scene element is visible, a character is
            // selected, and the local player is not doing the stationary activity; since && binds
            // tighter than ||, that last test applies only when the activity exists.
            while (_interactionBlocker.IsAnyDialogVisible()
                   || _interactionBlocker.IsAnyCommonSceneElementVisible()
                   || !_characterSelection.CharacterWasSelected()
                   || _stationaryActivity && _stationaryActivity.IsBeingDoneByPlayer(_playerManager.GetLocalPlayer()))
            {
                yield return new WaitForSeconds(5f);
            }
            
            // Wait a little
            SLog.Debug("Starting 180-second wait before opening dialog");
            // 180 seconds, so the dialog comes at least three minutes after the licenses are
            // complete.
            yield return new WaitForSeconds(180f);
            
            // Checked again because the player may have opened something or started an activity
            // during the long wait.
            while (_interactionBlocker.IsAnyDialogVisible()
                   || _interactionBlocker.IsAnyCommonSceneElementVisible()
                   || !_characterSelection.CharacterWasSelected()
                   || _stationaryActivity && _stationaryActivity.IsBeingDoneByPlayer(_playerManager.GetLocalPlayer()))
            {
                yield return new WaitForSeconds(5f);
            }

            // Shows the dialog only once per session.
            if (!_wasDialogSeenDuringThisSession)
            {
                SLog.Debug("All conditions met: Showing DemoEndDialog");
                _demoEndDialog.Show();
                _wasDialogSeenDuringThisSession = true;
            }
            else
            {
                SLog.Debug("Dialog has already been shown, skipping");
            }
        
            _isDialogOpeningInProgress = false;
        }
    }
}
