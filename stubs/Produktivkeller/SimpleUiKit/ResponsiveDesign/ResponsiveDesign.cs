// Stand-in for Produktivkeller.SimpleUiKit (outside toolkit): at start tells every IResponsive in the scenes
// whether the screen is narrower than 16:9.
using System.Linq;
using Produktivkeller.SimpleUiKit.Responsive_Design.Scripts;
using UnityEngine;

namespace Produktivkeller.SimpleUiKit.Responsive_Design
{
    public class ResponsiveDesign : MonoBehaviour
    {
        private void Start()
        {
            var narrower = Screen.width * 9 < Screen.height * 16;
            foreach (var responsive in FindObjectsOfType<MonoBehaviour>(true).OfType<IResponsive>())
            {
                if (narrower) responsive.SwitchToResolutionNarrowerThan16To9();
                else responsive.SwitchToResolutionEqualOrWiderThan16To9();
            }
        }
    }
}
