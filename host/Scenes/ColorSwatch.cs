using UnityEngine;
using UnityEngine.EventSystems;

namespace Host
{
    /// <summary>
    /// A spot of the colour picker's field that a user clicks: it picks its colour, as a click on the
    /// picker's colour field would (the picker stand-in draws no field).
    /// </summary>
    public class ColorSwatch : MonoBehaviour, IPointerClickHandler
    {
        [SerializeField] private Color color;
        [SerializeField] private ColorPicker.ColorPicker colorPicker;

        public void OnPointerClick(PointerEventData eventData)
        {
            colorPicker.SelectedColor = color;
        }
    }
}
