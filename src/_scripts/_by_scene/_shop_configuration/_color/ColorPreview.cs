/*
 * Image preview of the chosen color, hidden until the first Apply. Before any Apply, GetColor
 * returns default(Color), which is transparent black (0,0,0,0).
 */
using UnityEngine;
using UnityEngine.UI;

namespace _scripts._by_scene._shop_configuration._color
{
    public class ColorPreview : MonoBehaviour
    {
        [SerializeField] private Image image;

        private Color _color;

        private void Start()
        {
            image.enabled = false;
        }

        public void Apply(Color color)
        {
            _color = color;

            image.enabled = true;
            image.color = color;
        }

        public Color GetColor()
        {
            return _color;
        }
    }
}
