/*
 * Sends the game back to a configured set of scenes after a network disconnect, unless a connect
 * or host screen is already loaded. OnDisconnect starts a coroutine that waits for the loading
 * screen to hide. It then compares the loaded scene names with the configured list and asks the
 * loading screen to fade in, unload the extra scenes and load the missing ones.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Produktivkeller.SimpleCodePatterns.Singleton;
using Produktivkeller.SimpleUiKit.Core.Loading_Screen;
using UnityEngine;
using UnityEngine.SceneManagement;
using Zenject;

namespace _modules._simple_fusion._scripts._core
{
	public class DisconnectHandler : MonoBehaviour
	{
		[SerializeField] private List<string> sceneNamesThatShouldBeLoaded;

		public void OnDisconnect()
		{
			if (!gameObject) return;

			StartCoroutine(ReturnToMainMenu());
		}

		private IEnumerator ReturnToMainMenu()
		{
			if (LoadingScreen.Instance.IsSceneLoaded("Connect Screen") ||
				LoadingScreen.Instance.IsSceneLoaded("Host Screen"))
			{
				yield break;
			}

			while (!LoadingScreen.Instance.IsHidden())
			{
				yield return null;
			}

			var loadedSceneNames = LoadingScreen.Instance.GetAllLoadedSceneNames();

			// Example: configured [A, B] and loaded [B, C] give load [A] and unload [C], and B is
			// left untouched.
			var scenesToLoad = sceneNamesThatShouldBeLoaded.Where(s => !loadedSceneNames.Contains(s)).ToList();
			var scenesToUnload = loadedSceneNames.Where(s => !sceneNamesThatShouldBeLoaded.Contains(s)).ToList();

			LoadingScreen.Instance
				.FadeInAndUnloadAndLoad(scenesToUnload, scenesToLoad, null);
		}
	}
}
