/*
 * Makes one canvas group fully visible whenever a tracked group is visible at all, checking every
 * frame.
 */
using UnityEngine;

namespace _scripts._by_scene._common._ultrawide_overlay
{
    public class UltrawideOverlayCanvas : MonoBehaviour
    {
        [SerializeField] private CanvasGroup canvasGroupToTrack;
        [SerializeField] private CanvasGroup canvasGroup;

        private void Update()
        {
            // Any positive alpha counts as visible. For example, 0.01 gives 1 and 0 gives 0.
            canvasGroup.alpha = canvasGroupToTrack.alpha > 0 ? 1 : 0;
        }
    }
}
