/*
 * Select effect that switches a text and/or image between a dim default color and a highlight
 * color after a short delay, or at once for the Immediate variants. Every entry point first stops
 * all coroutines on this component, so only the latest request takes effect.
 */
using Produktivkeller.SimpleCoroutines;
using Produktivkeller.SimpleUiKit.Core.Select.Effects;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace _scripts._selection
{
    public class ChangeColorOnSelectAfterDelay : MonoBehaviour, ISelectEffect
    {
        /// <summary>
        /// Default alpha is 100/255, about 0.39, so unselected elements appear faded.
        /// </summary>
        [SerializeField] private Color defaultColor = new(1f, 1f, 1f, 100f / 255f);
        [SerializeField] private Color highlightColor = new(1f, 1f, 1f, 1f);
        [SerializeField] private float delay = 0.1f;
        [SerializeField] private TMP_Text text;
        [SerializeField] private Image image;
        
        
        
        public void Select()
        {
            // Cancels any pending color change: Select at 0 s then Deselect at 0.05 s with delay
            // 0.1 means the highlight never appears and the default color lands at 0.15 s.
            StopAllCoroutines();
            StartCoroutine(Coroutines.InvokeAction(SetHighlightColor, delay));
        }

        public void SelectImmediate()
        {
            StopAllCoroutines();
            SetHighlightColor();
        }

        public void Deselect()
        {
            StopAllCoroutines();
            StartCoroutine(Coroutines.InvokeAction(SetDefaultColor, delay));
        }

        public void DeselectImmediate()
        {
            StopAllCoroutines();
            SetDefaultColor();
        }

        private void SetColor(Color color)
        {
            if (text)
            {
                text.color = color;
            }
            
            if (image)
            {
                image.color = color;
            }
        }

        private void SetHighlightColor()
        {
            SetColor(highlightColor);
        }

        private void SetDefaultColor()
        {
            SetColor(defaultColor);
        }
    }
}
