/*
 * Footer that switches between two sets of controls: an error set shown after a failed attempt,
 * and a set shown before any attempt. Each show method activates one list, deactivates the other,
 * then fades the footer in from the left, while Hide fades it out. On start the pre-attempt set is
 * shown at once.
 */
using System.Collections.Generic;
using Produktivkeller.SimpleUiKit.Core.Simple_UI_Element;
using UnityEngine;

namespace _scripts._by_scene._connect_screen
{
    public class ConnectionAttemptControlsFooter : SimpleUiElement
    {
        [SerializeField] private List<GameObject> errorElements;
        [SerializeField] private List<GameObject> beforeConnectionAttemptElements;

        protected override void OnStart()
        {
            ShowForBeforeConnectionAttempt(true);
        }

        public void ShowForError()
        {
            foreach (GameObject errorElement in errorElements)
                errorElement.SetActive(true);

            foreach (GameObject beforeConnectionAttemptElement in beforeConnectionAttemptElements)
                beforeConnectionAttemptElement.SetActive(false);

            FadeInFromLeft();
        }

        public void ShowForBeforeConnectionAttempt(bool immediate = false)
        {
            foreach (GameObject errorElement in errorElements)
                errorElement.SetActive(false);

            foreach (GameObject beforeConnectionAttemptElement in beforeConnectionAttemptElements)
                beforeConnectionAttemptElement.SetActive(true);

            // The immediate path skips the fade and returns, so the footer is fully shown from its
            // first frame.
            if (immediate)
            {
                ShowImmediate();
                return;
            }

            FadeInFromLeft();
        }

        public void Hide()
        {
            FadeOutToLeft();
        }
    }
}
