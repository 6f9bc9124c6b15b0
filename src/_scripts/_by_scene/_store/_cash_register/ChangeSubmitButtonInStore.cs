/*
 * Highlights the change submit button with a green outline only in frames where
 * ActivateOutlineForThisFrame was called. Initialize must run first.
 */
using UnityEngine;

namespace _scripts._by_scene._store._cash_register
{
    public class ChangeSubmitButtonInStore : MonoBehaviour
    {
        private bool _highlighted;
        private Outline _outline;

        public void Initialize()
        {
            _outline = GetComponentInChildren<Outline>();
        }

        private void LateUpdate()
        {
            if (!_outline)
            {
                return;
            }

            _outline.enabled = _highlighted;
            _outline.OutlineWidth = 4;
            _outline.OutlineColor = Color.green;
            // Reset every frame, so callers must request the highlight again each frame.
            _highlighted = false;
        }

        public void ActivateOutlineForThisFrame()
        {
            _highlighted = true;
        }
    }
}
