// Stand-in for Produktivkeller.SimpleCoroutines (outside library): coroutines that the caller starts
// with StartCoroutine (or yields): a delayed action, and a value lerped over a duration along a curve.
using System;
using System.Collections;
using UnityEngine;

namespace Produktivkeller.SimpleCoroutines
{
    public static class Coroutines
    {
        public static IEnumerator InvokeAction(Action action)
        {
            yield return null;
            action();
        }

        public static IEnumerator InvokeAction(Action action, float delay)
        {
            yield return new WaitForSeconds(delay);
            action();
        }

        public static IEnumerator AsynchronousLerpValue(Action<float> onValue, float start, float end, float duration,
            MappingFunctionType mappingFunctionType = MappingFunctionType.Linear)
        {
            return Lerp(t => onValue(start + (end - start) * t), duration, mappingFunctionType);
        }

        public static IEnumerator AsynchronousLerpValue(Action<Vector2> onValue, Vector2 start, Vector2 end, float duration,
            MappingFunctionType mappingFunctionType = MappingFunctionType.Linear)
        {
            return Lerp(t => onValue(start + (end - start) * t), duration, mappingFunctionType);
        }

        public static IEnumerator AsynchronousLerpValue(Action<Vector3> onValue, Vector3 start, Vector3 end, float duration,
            MappingFunctionType mappingFunctionType = MappingFunctionType.Linear)
        {
            return Lerp(t => onValue(start + (end - start) * t), duration, mappingFunctionType);
        }

        public static IEnumerator AsynchronousLerpValue(Action<Color> onValue, Color start, Color end, float duration,
            MappingFunctionType mappingFunctionType = MappingFunctionType.Linear)
        {
            return Lerp(t => onValue(start + (end - start) * t), duration, mappingFunctionType);
        }

        public static IEnumerator AsynchronousLerpValue(Action<Quaternion> onValue, Quaternion start, Quaternion end,
            float duration, MappingFunctionType mappingFunctionType = MappingFunctionType.Linear)
        {
            return Lerp(t => onValue(Quaternion.Lerp(start, end, t)), duration, mappingFunctionType);
        }

        // Calls back with the mapped progress each frame from 0, then once with 1 at the end.
        private static IEnumerator Lerp(Action<float> onProgress, float duration, MappingFunctionType mapping)
        {
            float elapsed = 0f;
            while (elapsed < duration)
            {
                onProgress(Map(mapping, elapsed / duration));
                yield return null;
                elapsed += Time.deltaTime;
            }

            onProgress(1f);
        }

        private static float Map(MappingFunctionType mapping, float t)
        {
            switch (mapping)
            {
                case MappingFunctionType.Square:
                case MappingFunctionType.Quadratic:
                case MappingFunctionType.EaseIn:
                case MappingFunctionType.EASE_IN:
                case MappingFunctionType.EaseInQuad:
                case MappingFunctionType.InQuad:
                    return t * t;
                case MappingFunctionType.EaseOut:
                case MappingFunctionType.EASE_OUT:
                case MappingFunctionType.EaseOutQuad:
                case MappingFunctionType.OutQuad:
                    return 1f - (1f - t) * (1f - t);
                case MappingFunctionType.SmoothStep:
                    return t * t * (3f - 2f * t);
                case MappingFunctionType.SmootherStep:
                    return t * t * t * (t * (6f * t - 15f) + 10f);
                case MappingFunctionType.Logarithmic:
                    return (float)(Math.Log(1.0 + 9.0 * t) / Math.Log(10.0));
                case MappingFunctionType.EaseInOutSine:
                case MappingFunctionType.SinusSlowStartAndStop:
                    return (float)(1.0 - Math.Cos(Math.PI * t)) / 2f;
                case MappingFunctionType.EaseInOutQuart:
                    return t < 0.5f ? 8f * t * t * t * t : 1f - (float)Math.Pow(2f - 2f * t, 4) / 2f;
                case MappingFunctionType.EaseOutBack:
                    const float c1 = 1.70158f;
                    return 1f + (c1 + 1f) * (t - 1f) * (t - 1f) * (t - 1f) + c1 * (t - 1f) * (t - 1f);
                default:
                    return t;
            }
        }
    }
}
