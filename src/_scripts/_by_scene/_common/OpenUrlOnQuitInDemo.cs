/*
 * When the application quits in a demo build, opens the sub-brand's Steam URL. It skips this if
 * InformThatDemoEndDialogWasShown was called earlier in the session.
 */
using _scripts._demo;
using UnityEngine;

namespace _scripts._by_scene._common
{
    public class OpenUrlOnQuitInDemo : MonoBehaviour
    {
        private bool _wasDemoEndDialogWasShown;

        public void InformThatDemoEndDialogWasShown()
        {
            _wasDemoEndDialogWasShown = true;
        }
        
        private void OnApplicationQuit()
        {
            if (_wasDemoEndDialogWasShown) {
                return;
            }
            if (Demo.IsDemo)
            {
                Application.OpenURL(_sub_brand.SubBrandProvider.ProvideSteamUrlForSubBrand());
            }
        }
    }
}
