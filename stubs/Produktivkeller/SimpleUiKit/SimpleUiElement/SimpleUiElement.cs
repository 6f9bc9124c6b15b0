// Stand-in for Produktivkeller.SimpleUiKit (outside toolkit): a UI element shown and hidden through the alpha
// of its CanvasGroup (added when missing; its alpha at start is the element's first state). The GameObject
// stays active while hidden, so its coroutines keep running; a hidden element is not interactable. Fades
// take fadeDuration seconds.
using System.Collections;
using UnityEngine;

namespace Produktivkeller.SimpleUiKit.Core.Simple_UI_Element
{
    public class SimpleUiElement : MonoBehaviour
    {
        [SerializeField] protected SimpleUiElementConfiguration simpleUiElementConfiguration = new SimpleUiElementConfiguration();

        private CanvasGroup _canvasGroup;
        private Coroutine _fade;
        private bool _fading;

        private CanvasGroup CanvasGroup
        {
            get
            {
                if (!_canvasGroup) _canvasGroup = GetComponent<CanvasGroup>() ?? gameObject.AddComponent<CanvasGroup>();
                return _canvasGroup;
            }
        }

        private void Start()
        {
            OnStart();
        }

        protected virtual void OnStart()
        {
        }

        public void ShowImmediate()
        {
            StopFade();
            SetAlpha(1);
        }

        public void HideImmediate()
        {
            StopFade();
            SetAlpha(0);
        }

        public void FadeInFromLeft() { StartFade(1); }

        public void FadeInFromRight() { StartFade(1); }

        public void FadeOutToLeft() { StartFade(0); }

        public void FadeOutToRight() { StartFade(0); }

        /// <summary>
        /// Finishes once the element is completely visible.
        /// </summary>
        public IEnumerator AppearAsync(bool playSound = true, bool slideIn = true)
        {
            StopFade();
            return FadeTo(1);
        }

        /// <summary>
        /// Finishes once the element is hidden.
        /// </summary>
        public IEnumerator FadeOut()
        {
            StopFade();
            return FadeTo(0);
        }

        public bool IsCompletelyVisible()
        {
            return gameObject.activeInHierarchy && !_fading && CanvasGroup.alpha >= 1;
        }

        public bool IsHidden()
        {
            return !gameObject.activeInHierarchy || CanvasGroup.alpha <= 0;
        }

        public void SetAlpha(float alpha)
        {
            CanvasGroup.alpha = alpha;
            CanvasGroup.interactable = alpha > 0;
            CanvasGroup.blocksRaycasts = alpha > 0;
        }

        private void StartFade(float target)
        {
            StopFade();
            if (!isActiveAndEnabled)
            {
                SetAlpha(target);
                return;
            }
            _fade = StartCoroutine(FadeTo(target));
        }

        private void StopFade()
        {
            if (_fade != null) StopCoroutine(_fade);
            _fade = null;
            _fading = false;
        }

        private IEnumerator FadeTo(float target)
        {
            _fading = true;
            var start = CanvasGroup.alpha;
            var duration = simpleUiElementConfiguration.fadeDuration;
            for (var elapsed = 0f; elapsed < duration; elapsed += Time.deltaTime)
            {
                SetAlpha(Mathf.Lerp(start, target, elapsed / duration));
                yield return null;
            }
            SetAlpha(target);
            _fading = false;
        }
    }
}
