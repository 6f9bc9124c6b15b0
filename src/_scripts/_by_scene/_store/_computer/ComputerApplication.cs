/*
 * Base for computer applications that are shown and hidden through a CanvasGroup on the same
 * object, fetched lazily on the first Launch or Kill. Launch makes it visible and clickable and
 * then calls the subclass hook OnLaunch; Kill only hides it.
 */
using _scripts._by_scene._store._common;
using UnityEngine;

namespace _scripts._by_scene._store._computer
{
    public abstract class ComputerApplication : NetworkBehaviourInStore
    {
        private CanvasGroup _canvasGroup;

        protected abstract void OnLaunch();

        private void InitializeIfNecessary()
        {
            if (_canvasGroup)
                return;

            _canvasGroup = GetComponent<CanvasGroup>();
        }

        public void Launch()
        {
            InitializeIfNecessary();

            _canvasGroup.alpha = 1;
            _canvasGroup.interactable = true;
            _canvasGroup.blocksRaycasts = true;

            OnLaunch();
        }

        public void Kill()
        {
            InitializeIfNecessary();

            _canvasGroup.alpha = 0;
            _canvasGroup.interactable = false;
            _canvasGroup.blocksRaycasts = false;
        }
    }
}
