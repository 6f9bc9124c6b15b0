/*
 * Shows the chosen shop name and supplies the value that ConfigurationSteps persists.
 * Whitespace-only input shows as empty, and other input is trimmed.
 */
using TMPro;
using UnityEngine;

namespace _scripts._by_scene._shop_configuration
{
    public class ShopNamePreview : MonoBehaviour
    {
        [SerializeField] private TMP_InputField inputField; 
        [SerializeField] private TMP_Text text; 

        private void Start()
        {
            text.text = "";
        }

        public void Apply(string value, bool isSelectedByController = false)
        {
            text.text = string.IsNullOrWhiteSpace(value) ? "" : value.Trim();

            // When a suggestion is picked by controller, the untrimmed value is also written into
            // the input field.
            if (isSelectedByController)
            {
                inputField.text = value;
            }
        }

        public string GetValue()
        {
           return text.text; 
        }
    }
}
