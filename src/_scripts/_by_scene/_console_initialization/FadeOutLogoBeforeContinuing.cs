/*
 * Implements IBeforeContinue with a coroutine. Execute drives a linear 0-to-1 lerp over duration,
 * and Animate maps each value through two curves onto the canvas group's alpha and uniform scale.
 * The coroutine then pauses for waitAfterAnimation.
 */
using Produktivkeller.SimpleCoroutines;
using Produktivkeller.SimplePorting.Console_Initialization;
using UnityEngine;

namespace _scripts._by_scene._console_initialization
{
    public class FadeOutLogoBeforeContinuing : MonoBehaviour, IBeforeContinue
    {
        [SerializeField]
        private CanvasGroup canvasGroup;

        [SerializeField]
        private AnimationCurve alphaOverTime;

        [SerializeField]
        private AnimationCurve scaleOverTime;

        [SerializeField]
        private float duration;

        [SerializeField]
        private float waitAfterAnimation;

        public System.Collections.IEnumerator Execute()
        {
            yield return Coroutines.AsynchronousLerpValue(Animate, 0f, 1f, duration, MappingFunctionType.Linear);
            // A realtime wait keeps working even when Time.timeScale is zero.
            yield return new WaitForSecondsRealtime(waitAfterAnimation);
        }

        private void Animate(float lerp)
        {
            canvasGroup.alpha = alphaOverTime.Evaluate(lerp);
            canvasGroup.transform.localScale = Vector3.one * scaleOverTime.Evaluate(lerp);
        }
    }
}
