/*
 * Shows a configuration step as a selectable entry whose completion state is held only by whether
 * its checkmark image is active. Marking the step completed or not completed plays a sound and
 * toggles the checkmark, but only when the state actually changes. Selecting the entry shows its
 * linked ConfigurationStepPanel, which in turn hides the other panels.
 */
using Produktivkeller.SimpleAudioSolution.Access;
using Produktivkeller.SimpleUiKit.Core.Select;
using UnityEngine;
using UnityEngine.UI;

namespace _scripts._by_scene._shop_configuration
{
    public class ConfigurationStep : Selectable
    {
        [SerializeField] private Image checkmark;
        [SerializeField] private ConfigurationStepPanel configurationStepPanel;

        private void Start()
        {
            checkmark.gameObject.SetActive(false);
        }

        /// <summary>
        /// Returns early when the step is already not completed, so repeated calls play no sound.
        /// </summary>
        public void MarkAsNotCompleted()
        {
            if (!checkmark.gameObject.activeSelf)
            {
                return;
            }

            SoundAccess.GetInstance().PlayOneShot2D("/SFX/Shop Configuration/Configuration Step/Not Completed");
            checkmark.gameObject.SetActive(false);
        }

        /// <summary>
        /// The same guard applies here: a step that is already checked stays silent.
        /// </summary>
        public void MarkAsCompleted()
        {
            if (checkmark.gameObject.activeSelf)
            {
                return;
            }

            SoundAccess.GetInstance().PlayOneShot2D("/SFX/Shop Configuration/Configuration Step/Completed");
            checkmark.gameObject.SetActive(true);
        }

        /// <summary>
        /// Start deactivates the checkmark, so this returns false until MarkAsCompleted runs.
        /// </summary>
        public bool IsCompleted()
        {
            return checkmark.gameObject.activeSelf;
        }

        protected override void OnSelect()
        {
            configurationStepPanel.Show();
        }

        protected override void OnSelectImmediate()
        {
            configurationStepPanel.Show();
        }

        /// <summary>
        /// Hovering never selects the step; only a click does, as SelectOnClick returns true.
        /// </summary>
        protected override bool SelectOnHover()
        {
            return false;
        }

        protected override bool SelectOnClick()
        {
            return true;
        }
    }
}
