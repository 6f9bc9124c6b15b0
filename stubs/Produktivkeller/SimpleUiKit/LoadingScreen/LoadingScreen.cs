// Stand-in for Produktivkeller.SimpleUiKit (outside toolkit): the loading screen that covers scene changes.
// It unloads and loads the named scenes through the engine's SceneManager while it covers the screen. It
// creates itself when first used and is kept across loads.
using System;
using System.Collections;
using System.Collections.Generic;
using Produktivkeller.SimpleCodePatterns.Singleton;
using UnityEngine;
using UnityEngine.SceneManagement;

namespace Produktivkeller.SimpleUiKit.Core.Loading_Screen
{
    public class LoadingScreen : SingletonMonoBehaviour<LoadingScreen>
    {
        [SerializeField] private float fadeInDuration = 0.3f;
        [SerializeField] private float fadeOutDuration = 0.3f;

        private bool _covering;

        public event Action LoadingHasStarted;

        /// <summary>
        /// Created (and kept across loads) when no scene holds one.
        /// </summary>
        public new static LoadingScreen Instance
        {
            get
            {
                var instance = SingletonMonoBehaviour<LoadingScreen>.Instance;
                return instance ? instance : new GameObject("Loading Screen").AddComponent<LoadingScreen>();
            }
        }

        public float GetFadeInDuration()
        {
            return fadeInDuration;
        }

        public bool IsHidden()
        {
            return !_covering;
        }

        /// <summary>
        /// Loads the single scene in place of all others, then the additive ones.
        /// </summary>
        public void FadeInAndLoad(string singleSceneNameToLoad, List<string> additiveSceneNamesToLoad)
        {
            StartCoroutine(Transition(() => LoadSingle(singleSceneNameToLoad), additiveSceneNamesToLoad, null));
        }

        /// <summary>
        /// Unloads, then waits until loadDataInBetween allows it (if given), then loads additively; the first
        /// loaded scene becomes the active one. injectInto is not used: the loaded scenes' contexts inject.
        /// </summary>
        public void FadeInAndUnloadAndLoad(List<string> scenesToUnload, List<string> scenesToLoad,
            Func<bool> loadDataInBetween = null, object injectInto = null)
        {
            StartCoroutine(Transition(() => Unload(scenesToUnload), scenesToLoad, loadDataInBetween));
        }

        public bool IsSceneLoaded(string sceneName)
        {
            return SceneManager.GetSceneByName(sceneName).isLoaded;
        }

        public List<string> GetAllLoadedSceneNames()
        {
            var names = new List<string>();
            for (var i = 0; i < SceneManager.sceneCount; i++)
            {
                names.Add(SceneManager.GetSceneAt(i).name);
            }
            return names;
        }

        private IEnumerator Transition(Func<IEnumerator> before, List<string> scenesToLoad, Func<bool> loadDataInBetween)
        {
            _covering = true;
            LoadingHasStarted?.Invoke();
            yield return new WaitForSeconds(fadeInDuration);

            yield return before();

            while (loadDataInBetween != null && !loadDataInBetween())
            {
                yield return null;
            }

            for (var i = 0; i < scenesToLoad.Count; i++)
            {
                yield return SceneManager.LoadSceneAsync(scenesToLoad[i], LoadSceneMode.Additive);
                if (i == 0) SceneManager.SetActiveScene(SceneManager.GetSceneByName(scenesToLoad[0]));
            }

            yield return new WaitForSeconds(fadeOutDuration);
            _covering = false;
        }

        private IEnumerator LoadSingle(string sceneName)
        {
            yield return SceneManager.LoadSceneAsync(sceneName, LoadSceneMode.Single);
        }

        private IEnumerator Unload(List<string> sceneNames)
        {
            foreach (var sceneName in sceneNames)
            {
                if (IsSceneLoaded(sceneName)) yield return SceneManager.UnloadSceneAsync(sceneName);
            }
        }
    }
}
