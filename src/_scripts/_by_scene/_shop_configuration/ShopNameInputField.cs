/*
 * Links the shop name input field to the preview and to step completion. On every change, leading
 * whitespace is removed, the text is forwarded to ShopNamePreview, and the step is marked
 * completed only if some non-whitespace text remains. On start, the field length is capped at
 * ShopNameMaxLength.VALUE, and the field is focused 0.1 s after its panel becomes fully visible.
 */
using System.Collections;
using TMPro;
using UnityEngine;
using Zenject;

namespace _scripts._by_scene._shop_configuration
{
    public class ShopNameInputField : MonoBehaviour
    {
        [SerializeField] private TMP_InputField inputField; 
        [SerializeField] private ConfigurationStep configurationStep; 
        [SerializeField] private ConfigurationStepPanel configurationStepPanel; 

        [Inject] private ShopNamePreview _shopNamePreview;

        public void OnValueChanged()
        {
            // Only the start is trimmed, so a space typed between words survives while typing.
            // ShopNamePreview trims the rest for display.
            inputField.text = (inputField.text ?? "").TrimStart();

            _shopNamePreview.Apply(inputField.text);

            if (string.IsNullOrWhiteSpace(inputField.text))
            {
                configurationStep.MarkAsNotCompleted();

                return;   
            }
            
            configurationStep.MarkAsCompleted();
        }

        private void Start()
        {
            inputField.characterLimit = ShopNameMaxLength.VALUE;
            StartCoroutine(FocusInputFieldWhenVisible());
        }

        private IEnumerator FocusInputFieldWhenVisible()
        {
            // Waits one frame before polling the panel's visibility.
            yield return null;

            yield return new WaitUntil(() => configurationStepPanel.IsCompletelyVisible());

            yield return new WaitForSeconds(0.1f);

            inputField.ActivateInputField();
        }
    }
}
