// Stand-in for TMPro.TMP_InputField (TextMeshPro): an editable text that keeps to its character
// limit and tells its listeners about changes, the end of editing and submission. The host types
// into it with TypeText.
using System;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace TMPro
{
    public class TMP_InputField : SelectableBase, ISelectHandler, IDeselectHandler
    {
        [Serializable]
        public class OnChangeEvent : UnityEvent<string>
        {
        }

        [Serializable]
        public class SubmitEvent : UnityEvent<string>
        {
        }

        [Serializable]
        public class SelectionEvent : UnityEvent<string>
        {
        }

        [SerializeField] private string m_Text = "";
        [SerializeField] private int m_CharacterLimit;
        [SerializeField] private OnChangeEvent m_OnValueChanged = new OnChangeEvent();
        [SerializeField] private SubmitEvent m_OnEndEdit = new SubmitEvent();
        [SerializeField] private SubmitEvent m_OnSubmit = new SubmitEvent();
        [SerializeField] private SelectionEvent m_OnSelect = new SelectionEvent();
        [SerializeField] private SelectionEvent m_OnDeselect = new SelectionEvent();

        public OnChangeEvent onValueChanged => m_OnValueChanged;
        public SubmitEvent onEndEdit => m_OnEndEdit;
        public SubmitEvent onSubmit => m_OnSubmit;
        public SelectionEvent onSelect => m_OnSelect;
        public SelectionEvent onDeselect => m_OnDeselect;

        public bool isFocused { get; private set; }

        /// <summary>Setting a different text (cut to the limit) fires onValueChanged.</summary>
        public string text
        {
            get => m_Text;
            set
            {
                string limited = Limit(value ?? "");
                if (limited == m_Text)
                    return;

                m_Text = limited;
                m_OnValueChanged.Invoke(m_Text);
            }
        }

        /// <summary>The most characters the text may hold; 0 means no limit.</summary>
        public int characterLimit
        {
            get => m_CharacterLimit;
            set
            {
                m_CharacterLimit = Math.Max(0, value);
                text = m_Text;
            }
        }

        private string Limit(string value)
        {
            return m_CharacterLimit > 0 && value.Length > m_CharacterLimit ? value.Substring(0, m_CharacterLimit) : value;
        }

        public void ActivateInputField()
        {
            if (!isActiveAndEnabled || !IsInteractable())
                return;

            isFocused = true;
            Select();
        }

        public void DeactivateInputField()
        {
            isFocused = false;
        }

        public void OnSelect(BaseEventData eventData)
        {
            isFocused = true;
            m_OnSelect.Invoke(m_Text);
        }

        public void OnDeselect(BaseEventData eventData)
        {
            isFocused = false;
            m_OnDeselect.Invoke(m_Text);
        }

        /// <summary>
        /// Host hook: types the text as a user would. Focuses the field, which selects all of its
        /// text, so the first character replaces the old text; then adds the characters one by
        /// one (those past the character limit are dropped; onValueChanged per change), then ends
        /// the edit with Enter: onEndEdit and onSubmit with the final text.
        /// </summary>
        public void TypeText(string typed)
        {
            ActivateInputField();
            if (!isFocused)
            {
                Debug.LogWarning($"{name} cannot be typed into: it is inactive or not interactable.");
                return;
            }

            bool allSelected = true;
            foreach (char c in typed ?? "")
            {
                string next = allSelected ? c.ToString() : m_Text + c;
                allSelected = false;
                if (m_CharacterLimit > 0 && next.Length > m_CharacterLimit)
                    break;
                text = next;
            }

            string final = m_Text;
            m_OnEndEdit.Invoke(final);
            m_OnSubmit.Invoke(final);
            isFocused = false;
        }
    }
}
