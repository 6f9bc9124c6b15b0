/*
 * Switches a notification RectTransform between two layouts. One is a left-edge strip, used when
 * the screen is narrower than 16:9 or the Store scene is loaded. The other is a fixed 270-wide
 * column used otherwise. Two flags drive UpdateRectTransform: _isNarrowScreen, set by the
 * IResponsive callbacks, and _isStoreScene, rechecked through LoadingScreen on every scene load
 * and unload. _rectTransform is cached in Start, so the layout code relies on Start having run.
 */
using Produktivkeller.SimpleCodePatterns.Singleton;
using Produktivkeller.SimpleUiKit.Core.Loading_Screen;
using Produktivkeller.SimpleUiKit.Responsive_Design.Scripts;
using UnityEngine;
using UnityEngine.SceneManagement;
using SceneManager = UnityEngine.SceneManagement.SceneManager;

namespace _scripts._by_scene._common._notifications
{
    public class ChangeAnchorAndPositionOfNotification : MonoBehaviour, IResponsive
    {
        private RectTransform _rectTransform;
        private bool _isNarrowScreen;
        private bool _isStoreScene;

        private void Start()
        {
            _rectTransform = GetComponent<RectTransform>();
            // Unload is watched as well as load, so leaving the Store restores the wide-screen
            // layout without waiting for another load.
            SceneManager.sceneLoaded += OnSceneLoaded;
            SceneManager.sceneUnloaded += OnSceneUnloaded;
        }

        private void OnDestroy()
        {
            SceneManager.sceneLoaded -= OnSceneLoaded;
            SceneManager.sceneUnloaded -= OnSceneUnloaded;
        }

        private void OnSceneLoaded(Scene arg0, LoadSceneMode arg1)
        {
            UpdateSceneFlag();
        }

        private void OnSceneUnloaded(Scene arg0)
        {
            UpdateSceneFlag();
        }

        private void UpdateSceneFlag()
        {
            // The flag flips and the layout is re-applied only when the Store state actually
            // changes. Repeated events with no change leave the RectTransform untouched.
            if (!_isStoreScene && LoadingScreen.Instance.IsSceneLoaded("Store"))
            {
                _isStoreScene = true;
                UpdateRectTransform();
                return;
            }

            if (_isStoreScene && !LoadingScreen.Instance.IsSceneLoaded("Store"))
            {
                _isStoreScene = false;
                UpdateRectTransform();
            }
        }

        public void SwitchToResolutionNarrowerThan16To9()
        {
            _isNarrowScreen = true;
            UpdateRectTransform();
        }

        public void SwitchToResolutionEqualOrWiderThan16To9()
        {
            _isNarrowScreen = false;
            UpdateRectTransform();
        }

        private void UpdateRectTransform()
        {
            // Either condition is enough for the strip layout. Ending the Store scene on a narrow
            // screen therefore keeps the strip.
            if (_isNarrowScreen || _isStoreScene)
            {
                // Both anchors share x = 0, so the width comes only from sizeDelta.x, here zero.
                // The height spans 10% to 70% of the parent.
                _rectTransform.anchorMin = new Vector2(0, .1f);
                _rectTransform.anchorMax = new Vector2(0, .7f);
                _rectTransform.sizeDelta = Vector2.zero;
                _rectTransform.anchoredPosition = Vector2.zero;
            }
            else
            {
                // The anchors sit at the horizontal centre, with width 270. An offset of -960
                // moves the pivot left of centre; on a parent 1920 units wide, for example, that
                // is exactly the left edge.
                _rectTransform.anchorMin = new Vector2(0.5f, .1f);
                _rectTransform.anchorMax = new Vector2(0.5f, .7f);
                _rectTransform.sizeDelta = new Vector2(270, 0);
                _rectTransform.anchoredPosition = new Vector2(-960, 0);
            }
        }
    }
}
