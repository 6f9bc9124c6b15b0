/*
 * A panel shown for one configuration step. Showing it first hides every other visible panel
 * through the injected ConfigurationStepPanels, then fades it in from the right; hiding is
 * immediate.
 */
using Produktivkeller.SimpleUiKit.Core.Simple_UI_Element;
using Zenject;

namespace _scripts._by_scene._shop_configuration
{
    public class ConfigurationStepPanel : SimpleUiElement
    {
        [Inject] private ConfigurationStepPanels _configurationStepPanels;

        public void Show()
        {
            _configurationStepPanels.HideAnyOtherThan(this);
            FadeInFromRight();
        }

        public void Hide()
        {
            HideImmediate();
        }
    }
}
