/*
 * Tracks the ConfigurationStepPanel components below this object so that one panel can hide the
 * others or ask whether any other is visible.
 */
using System.Collections.Generic;
using System.Linq;
using Produktivkeller.SimpleCodePatterns.Extensions;
using UnityEngine;

namespace _scripts._by_scene._shop_configuration
{
    public class ConfigurationStepPanels : MonoBehaviour
    {
        private List<ConfigurationStepPanel> _configurationStepPanels;

        /// <summary>
        /// Builds the list on first use and keeps it. GetComponentsInChildren skips inactive
        /// objects by default, so panels that are inactive at that moment, or are added later, are
        /// never tracked.
        /// </summary>
        private void InitializeIfNecessary()
        {
            if (_configurationStepPanels != null)
            {
                return;
            }
            _configurationStepPanels = GetComponentsInChildren<ConfigurationStepPanel>().ToList();
        }

        public bool IsAnyOtherVisible(ConfigurationStepPanel configurationStepPanel)
        {
            InitializeIfNecessary();
            return _configurationStepPanels
                .Where(c => c != configurationStepPanel)
                .Any(c => !c.IsHidden());
        }

        /// <summary>
        /// Hides only the other panels that are not already hidden. The caller is compared by
        /// reference and left untouched.
        /// </summary>
        public void HideAnyOtherThan(ConfigurationStepPanel configurationStepPanel)
        {
            InitializeIfNecessary();
            _configurationStepPanels
                .Where(c => c != configurationStepPanel && !c.IsHidden())
                .ForEach(c => c.Hide());
        }
    }
}
