/*
 * UI element that, when Show is called, appears, stays for three seconds and fades out; calling
 * Show again stops any running sequence and restarts it from the beginning.
 */
using System.Collections;
using Produktivkeller.SimpleUiKit.Core.Simple_UI_Element;
using UnityEngine;

namespace _scripts._by_scene._store._shop_level
{
    public class LevelUpHint : SimpleUiElement
    {
        [ContextMenu("Show")]
        public void Show()
        {
            StopAllCoroutines();
            StartCoroutine(FadeInAndOut());
        }

        private IEnumerator FadeInAndOut()
        {
            yield return AppearAsync(false, false);
            yield return new WaitForSeconds(3);
            yield return FadeOut();
        }
    }
}
