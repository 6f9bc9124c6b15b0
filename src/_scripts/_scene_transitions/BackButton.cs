/*
 * Handles a back action: a BackButtonOverride on the same GameObject takes precedence, otherwise
 * the loading screen swaps the configured scenes when both lists are non-empty. In every case the
 * button is then disabled and the back click sound plays.
 */
using System.Collections.Generic;
using Produktivkeller.SimpleAudioSolution.Access;
using Produktivkeller.SimpleCodePatterns.Singleton;
using Produktivkeller.SimpleUiKit.Core.Loading_Screen;
using UnityEngine;
using UnityEngine.UI;

namespace _scripts._scene_transitions
{
    public class BackButton : MonoBehaviour
    {
        [SerializeField] private List<string> scenesToUnload;
        [SerializeField] private List<string> scenesToLoad;
        
        public void Back()
        {
            if (TryGetComponent<BackButtonOverride>(out var behaviourOverride))
            {
                behaviourOverride.ExecuteBehaviour();
            }
            else if (scenesToUnload.Count > 0 && scenesToLoad.Count > 0)
            {
                LoadingScreen.Instance.FadeInAndUnloadAndLoad(
                    scenesToUnload,
                    scenesToLoad);
            }
            
            // Runs even when neither branch did anything, so the button stays disabled afterwards;
            // a Button must be on this GameObject.
            GetComponent<Button>().enabled = false;
            
            SoundAccess.GetInstance().PlayOneShot2D(
                "/SFX/Common/Back Button/Click", 
                true);
        }
    }
}
