/*
 * Loops a uniform scale pulse on its transform. Each cycle grows from the current scale to
 * _initialScale times pulseMaximumScale with EaseOutQuad, then returns to _initialScale with
 * EaseOutBack, and each leg takes pulseDuration seconds.
 */
using Produktivkeller.SimpleCoroutines;
using UnityEngine;

namespace _scripts._by_scene._store._ui
{
    public class Pulse : MonoBehaviour
    {
        [SerializeField] private float pulseMaximumScale = 1.2f;
        [SerializeField] private float pulseDuration = 2.0f;

        private float _initialScale = 1.0f;
        private Coroutine _pulseCoroutine;

        /// <summary>
        /// The ??= stops a second call from starting a parallel coroutine while one is running.
        /// </summary>
        public void StartPulse()
        {
            _pulseCoroutine ??= StartCoroutine(PulseEffect());
        }

        /// <summary>
        /// Scale is left wherever the pulse stopped; the next StartPulse grows from that value
        /// because each leg starts at transform.localScale.x.
        /// </summary>
        public void StopPulse()
        {
            if (_pulseCoroutine != null)
            {
                StopCoroutine(_pulseCoroutine);
                _pulseCoroutine = null;
            }
        }

        private System.Collections.IEnumerator PulseEffect()
        {
            while (true)
            {
                // With the defaults this goes from 1 to 1.2 over 2 s, then back to 1 over 2 s,
                // giving a 4 s cycle.
                yield return Coroutines.AsynchronousLerpValue(
                    SetScale,
                    transform.localScale.x,
                    _initialScale * pulseMaximumScale,
                    pulseDuration,
                    MappingFunctionType.EaseOutQuad);

                yield return Coroutines.AsynchronousLerpValue(
                    SetScale,
                    transform.localScale.x,
                    _initialScale,
                    pulseDuration,
                    MappingFunctionType.EaseOutBack);
            }
        }

        private void SetScale(float scale)
        {
            transform.localScale = new Vector3(scale, scale, scale);
        }

        /// <summary>
        /// A running pulse uses the new value from its next leg.
        /// </summary>
        public void SetInitialScale(float scale)
        {
            _initialScale = scale;
        }
    }
}
