/*
 * Colours this object's Image with the highlight or default colour. The Image is looked up on
 * first use, so Highlight and Default work even when called right after instantiation, as Pages
 * does.
 */
using UnityEngine;
using UnityEngine.UI;

namespace _scripts._pages
{
    public class Page : MonoBehaviour
    {
        [SerializeField] private Color highlightColor;
        [SerializeField] private Color defaultColor;

        private Image _image;

        private void InitializeIfNecessary()
        {
            // Once found, the Image is cached and not looked up again.
            if (_image)
            {
                return;
            }

            _image = GetComponent<Image>();
        }

        public void Highlight()
        {
            InitializeIfNecessary();

            _image.color = highlightColor;
        }

        public void Default()
        {
            InitializeIfNecessary();

            _image.color = defaultColor;
        }
    }
}
