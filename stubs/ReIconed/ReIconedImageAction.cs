// Stand-in for the ReIconed 2 asset (input-icon asset): an image that shows the icon of an input
// action; the action name is held, no icon is drawn.
using UnityEngine;

namespace CyneVik
{
    public class ReIconedImageAction : MonoBehaviour
    {
        [SerializeField] private string actionName;

        public void ChangeActionName(string newActionName)
        {
            actionName = newActionName;
        }
    }
}
