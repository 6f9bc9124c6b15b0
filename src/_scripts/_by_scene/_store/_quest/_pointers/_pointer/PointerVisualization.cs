/*
 * Shows and hides a tinted pointer UI element and drives its optional Pulse and Bounce effects.
 * Show and SetColor paint every active child Image with pointerColor, and Hide stops both effects.
 */
using _scripts._by_scene._store._ui;
using UnityEngine;
using UnityEngine.UI;
using Produktivkeller.SimpleUiKit.Core.Simple_UI_Element;

namespace _scripts._by_scene._store._quest._pointers._pointer
{
    public class PointerVisualization : SimpleUiElement
    {
        [SerializeField]
        private Pulse pulse;

        [SerializeField]
        private Bounce bounce;

        [SerializeField]
        private Color pointerColor;

        private float _initialScale;
        
        private Coroutine _pulseCoroutine;
        private Coroutine _colorChangeCoroutine;

        public void Show()
        {
            ShowImmediate();
            ApplyColorToImages(pointerColor);

            if (pulse)
            {
                pulse.StartPulse();
            }

            if (bounce)
            {
                bounce.StartBounce();
            }
        }

        public void Hide()
        {
            HideImmediate();

            if (pulse)
            {
                pulse.StopPulse();
            }

            if (bounce)
            {
                bounce.StopBounce();
            }
        }

        public void SetColor(Color color)
        {
            // The color is stored, so a later Show paints the same color again.
            pointerColor = color;
            ApplyColorToImages(pointerColor);
        }

        private void ApplyColorToImages(Color color)
        {
            // Without the includeInactive flag, Images on inactive child objects are skipped and
            // keep their old color until a later call.
            var images = GetComponentsInChildren<Image>();
            foreach (var image in images)
            {
                image.color = color;
            }
        }

        public void SetInitialScale(float scale)
        {
            // Stored and forwarded to Pulse when present; without a Pulse, only the field changes.
            _initialScale = scale;

            if (pulse)
            {
                pulse.SetInitialScale(_initialScale);
            }
        }
    }
}
