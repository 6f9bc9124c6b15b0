/*
 * Select effect that animates target's local scale toward targetScale on select and back to
 * defaultScale on deselect, over 0.1 s with a squared mapping, or instantly for the Immediate
 * variants; target is used without a null check, so it must be assigned.
 */
using Produktivkeller.SimpleCoroutines;
using Produktivkeller.SimpleUiKit.Core.Select.Effects;
using UnityEngine;

namespace _scripts._selection
{
    public class ScaleOnSelect : MonoBehaviour, ISelectEffect
    {
        [SerializeField] private Vector3 defaultScale;
        [SerializeField] private Vector3 targetScale;

        [SerializeField] private RectTransform target;
        
        public void Select()
        {
            StopAllCoroutines();
            // Starting from the current localScale lets a reversed selection continue from
            // mid-animation instead of jumping.
            StartCoroutine(Coroutines.AsynchronousLerpValue(
                SetScale, 
                target.localScale, 
                targetScale, 
                0.1f, 
                MappingFunctionType.Square));
        }

        public void SelectImmediate()
        {
            StopAllCoroutines();
            SetScale(targetScale);
        }

        public void Deselect()
        {
            StopAllCoroutines();
            // Skips starting a coroutine on an inactive or destroyed GameObject, where Unity
            // cannot run one.
            if (!gameObject || !gameObject.activeSelf) return;
            StartCoroutine(Coroutines.AsynchronousLerpValue(
                SetScale, 
                target.localScale, 
                defaultScale, 
                0.1f,
                MappingFunctionType.Square));
        }

        public void DeselectImmediate()
        {
            StopAllCoroutines();
            SetScale(defaultScale);
        }

        private void SetScale(Vector3 scale)
        {
            target.localScale = scale;
        }
    }
}
