/*
 * Keeps this object inactive whenever the Store scene is loaded. It checks once on Start and again
 * after each scene load.
 */
using Produktivkeller.SimpleCodePatterns.Singleton;
using Produktivkeller.SimpleUiKit.Core.Loading_Screen;
using UnityEngine;
using UnityEngine.SceneManagement;

namespace _scripts._by_scene._common._ultrawide_overlay
{
    public class DisableInStoreScene : MonoBehaviour
    {
        private void Start()
        {
            // A sceneLoaded subscription stays active after SetActive(false), because OnDestroy
            // does not run on deactivation. The handler can therefore reactivate the object once a
            // later load finds no Store scene.
            SceneManager.sceneLoaded += OnSceneLoaded;
            UpdateVisibility();
        }

        private void OnDestroy()
        {
            SceneManager.sceneLoaded -= OnSceneLoaded;
        }

        private void OnSceneLoaded(Scene arg0, LoadSceneMode arg1)
        {
            UpdateVisibility();
        }

        private void UpdateVisibility()
        {
            gameObject.SetActive(!LoadingScreen.Instance.IsSceneLoaded("Store"));
        }
    }
}
