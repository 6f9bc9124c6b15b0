// Stand-in for a colour-picker asset (namespace ColorPicker): holds the selected colour and reports
// it to its listeners when it starts and on each change; nothing is drawn.
using System;
using UnityEngine;
using UnityEngine.Events;

namespace ColorPicker
{
    public class ColorPicker : MonoBehaviour
    {
        [Serializable]
        public class ColorEvent : UnityEvent<Color>
        {
        }

        [SerializeField] private Color selectedColor = Color.white;
        [SerializeField] private ColorEvent onColorChanged = new ColorEvent();

        public ColorEvent OnColorChanged => onColorChanged;

        private void Start()
        {
            onColorChanged.Invoke(selectedColor);
        }

        public Color SelectedColor
        {
            get => selectedColor;
            set
            {
                selectedColor = value;
                onColorChanged.Invoke(value);
            }
        }
    }
}
