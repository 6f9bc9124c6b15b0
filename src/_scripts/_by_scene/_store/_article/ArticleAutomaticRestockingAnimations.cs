/*
 * Plays a restock sound and then a short scale pop with a wobble around the local Z axis on an
 * article, and afterwards removes this component from the object. StartAnimations records the
 * current local rotation and starts AnimationSequence. AnimationSequence runs the pop and wobble
 * coroutines side by side and waits for both to finish. The pop lerps a uniform scale from 0 up
 * past 1, briefly below 1, and back to 1. The wobble swings relative to the recorded rotation and
 * restores it exactly at the end.
 */
using System.Collections;
using JaldaLor.ShopSimulatorModding.Article;
using UnityEngine;

namespace _scripts._by_scene._store._article
{
    public class ArticleAutomaticRestockingAnimations : MonoBehaviour
    {
        /// <summary>
        /// Cached in Awake so the coroutines and the two setters reuse the same Transform
        /// reference.
        /// </summary>
        private Transform articleTransform;
        
        private Quaternion startRotation;

        private void Awake()
        {
            articleTransform = transform;
        }

        public void StartAnimations()
        { 
            Produktivkeller.SimpleAudioSolution.Access.SoundAccess.GetInstance().PlayOneShot("/SFX/Shop/Article/Automatic Refill", transform.position, true);

            // Captured before StartCoroutine so that SetRotation builds every wobble angle on top
            // of the pose the article had when the animation began.
            startRotation = articleTransform.localRotation;
            
            StartCoroutine(AnimationSequence());
        }

        private IEnumerator AnimationSequence()
        {
            Coroutine popCoroutine = StartCoroutine(AnimatePopEffect());
            Coroutine wobbleCoroutine = StartCoroutine(AnimateWobbleEffect());
            // Waits on both handles in turn. The wobble lasts about 0.584 s against the pop's
            // 0.487 s, so the wobble is the one that ends the wait.
            yield return popCoroutine;
            yield return wobbleCoroutine;
            // Removes only this component, leaving the article object and its final scale and
            // rotation in place.
            Destroy(this);
        }

        private IEnumerator AnimatePopEffect()
        {
            // 0.2 × 2.435 = 0.487 s for the whole pop.
            float duration = 0.2f * 2.435f; // One beat at 123 BPM

            // Key scale points with custom durations
            float overshootScale = 1.2f;
            float normalScale = 1.0f;
            float undershootScale = 0.95f;

            // Customize individual timing durations
            float scaleUpDuration = duration * 0.4f;          // First scale-up: faster
            float scaleDownDuration = duration * 0.3f;        // Faster shrink to undershoot
            float scaleBounceUpDuration = duration * 0.2f;    // Quick bounce up with "ease in" style
            float settleDuration = duration * 0.1f;           // Final settle at normal size

            // The four stages split the full duration (0.4 + 0.3 + 0.2 + 0.1 = 1). They run about
            // 0.195 s from scale 0 up to 1.2, 0.146 s down to 0.95, 0.097 s back up to 1, then
            // 0.049 s held at 1.
            yield return Produktivkeller.SimpleCoroutines.Coroutines.AsynchronousLerpValue(scale => SetScale(scale), 0, overshootScale, scaleUpDuration, Produktivkeller.SimpleCoroutines.MappingFunctionType.EaseOut);
            yield return Produktivkeller.SimpleCoroutines.Coroutines.AsynchronousLerpValue(scale => SetScale(scale), overshootScale, undershootScale, scaleDownDuration, Produktivkeller.SimpleCoroutines.MappingFunctionType.SmoothStep);
            yield return Produktivkeller.SimpleCoroutines.Coroutines.AsynchronousLerpValue(scale => SetScale(scale), undershootScale, normalScale, scaleBounceUpDuration, Produktivkeller.SimpleCoroutines.MappingFunctionType.EaseOut);
            yield return Produktivkeller.SimpleCoroutines.Coroutines.AsynchronousLerpValue(scale => SetScale(scale), normalScale, normalScale, settleDuration, Produktivkeller.SimpleCoroutines.MappingFunctionType.Linear);
        }
        
        private IEnumerator AnimateWobbleEffect()
        {
            float duration = 0.2f * 2.435f; // One beat at 123 BPM

            float wobbleAngle = 10.0f;
            // Two half swings of about 0.244 s each (0 to −10°, then −10° to +10°) plus a 0.097 s
            // return give roughly 1.2 times the pop duration.
            float wobbleHalfDuration = duration * 0.5f;
            float wobbleReturnDuration = duration * 0.2f;

            yield return Produktivkeller.SimpleCoroutines.Coroutines.AsynchronousLerpValue(angle => SetRotation(angle), 0, -wobbleAngle, wobbleHalfDuration, Produktivkeller.SimpleCoroutines.MappingFunctionType.SmoothStep);
            yield return Produktivkeller.SimpleCoroutines.Coroutines.AsynchronousLerpValue(angle => SetRotation(angle), -wobbleAngle, wobbleAngle, wobbleHalfDuration, Produktivkeller.SimpleCoroutines.MappingFunctionType.SmoothStep);
            yield return Produktivkeller.SimpleCoroutines.Coroutines.AsynchronousLerpValue(angle => SetRotation(angle), wobbleAngle, 0, wobbleReturnDuration, Produktivkeller.SimpleCoroutines.MappingFunctionType.EaseOut);
            // Snaps exactly back to the recorded rotation after the last lerp, so the article ends
            // where it started.
            articleTransform.localRotation = startRotation;
        }
        
        private void SetScale(float scale)
        {
            // Writes the same value to all three axes, so the pop leaves the article at a local
            // scale of (1, 1, 1).
            articleTransform.localScale = new Vector3(scale, scale, scale);
        }

        private void SetRotation(float angle)
        {
            // Multiplying on the right rotates about the article's own local Z axis. Each call
            // starts again from startRotation, so angles never accumulate between frames.
            Quaternion wobbleQuaternion = startRotation * Quaternion.Euler(0, 0, angle);
            articleTransform.localRotation = wobbleQuaternion;
        }
    }
}
