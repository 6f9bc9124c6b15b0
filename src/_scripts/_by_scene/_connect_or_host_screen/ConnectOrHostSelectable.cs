/*
 * A menu entry that leaves the connect-or-host screen. On invoke, it fades the enclosing
 * SimpleUiElement out to the left. It then has the loading screen swap scenes, unloading and
 * loading the lists set in the Inspector.
 */
using System.Collections.Generic;
using Produktivkeller.SimpleAudioSolution.Access;
using Produktivkeller.SimpleCodePatterns.Singleton;
using Produktivkeller.SimpleUiKit.Core.Loading_Screen;
using Produktivkeller.SimpleUiKit.Core.Select;
using Produktivkeller.SimpleUiKit.Core.Simple_UI_Element;
using UnityEngine;

namespace _scripts._by_scene._connect_or_host_screen
{
    public class ConnectOrHostSelectable : Selectable
    {
        [SerializeField] private string invokeSoundKey;
        [SerializeField] private List<string> scenesToUnload;
        [SerializeField] private List<string> scenesToLoad;

        protected override void OnInvoke()
        {
            GetComponentInParent<SimpleUiElement>().FadeOutToLeft();
            LoadingScreen.Instance.FadeInAndUnloadAndLoad(scenesToUnload, scenesToLoad);

            // The sound is optional: an empty or whitespace key plays nothing.
            if (!string.IsNullOrWhiteSpace(invokeSoundKey))
            {
                SoundAccess.GetInstance().PlayOneShot2D(invokeSoundKey);
            }
        }
    }
}
