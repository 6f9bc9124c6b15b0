/*
 * Select effect that blends a text and/or image color toward highlight or default over 0.1 s with
 * a squared mapping, or sets it instantly for the Immediate variants. Each call stops running
 * fades and starts from the current color, so an interrupted fade continues from where it stopped.
 */
using Produktivkeller.SimpleCoroutines;
using Produktivkeller.SimpleUiKit.Core.Select.Effects;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace _scripts._selection
{
    public class FadeColorOnSelect : MonoBehaviour, ISelectEffect
    {
        [SerializeField] private Color defaultColor = new(1f, 1f, 1f, 100f / 255f);
        [SerializeField] private Color highlightColor = new(1f, 1f, 1f, 1f);
        [SerializeField] private TMP_Text text;
        [SerializeField] private Image image;
        
        public void Select()
        {
            StopAllCoroutines();
            StartCoroutine(Coroutines.AsynchronousLerpValue(
                SetColor, 
                GetCurrentColor(), 
                highlightColor, 
                0.1f, 
                MappingFunctionType.Square));
        }

        public void SelectImmediate()
        {
            StopAllCoroutines();
            SetColor(highlightColor);
        }

        public void Deselect()
        {
            StopAllCoroutines();
            // Unity cannot start a coroutine on an inactive GameObject, so deselecting a hidden or
            // destroyed element only stops any running fade and leaves the color as it is.
            if (!gameObject || !gameObject.activeSelf) return;
            StartCoroutine(Coroutines.AsynchronousLerpValue(
                SetColor, 
                GetCurrentColor(), 
                defaultColor, 
                0.1f,
                MappingFunctionType.Square));
        }

        public void DeselectImmediate()
        {
            StopAllCoroutines();
            SetColor(defaultColor);
        }

        private void SetColor(Color color)
        {
            if (image)
            {
                image.color = color;
            }
            if (text)
            {
                text.color = color;
            }
        }

        private Color GetCurrentColor()
        {
            // Text wins when both are set; with neither, black is returned and SetColor does
            // nothing, so the lerp has no visible effect.
            if (text) return text.color;
            if (image) return image.color;
            return Color.black;
        }
    }
}
