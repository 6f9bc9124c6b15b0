/*
 * Counts color changes, forwards each new color to ColorPreview, and re-evaluates this step's
 * completion every frame.
 */
using UnityEngine;
using Produktivkeller.SimpleInput;
using Zenject;

namespace _scripts._by_scene._shop_configuration._color
{
    public class Colors : MonoBehaviour
    {
        [SerializeField] private ConfigurationStep configurationStep;

        [Inject] private ColorPreview _colorPreview;

        private int _colorChangedCount;

        private void Update()
        {
            CheckForCompletion();
        }

        public void OnColorWasChanged(Color color)
        {
            _colorChangedCount++;

            _colorPreview.Apply(color);
        }

        private void CheckForCompletion()
        {
            // A single change event leaves the step incomplete. The second change completes it: a
            // count of 1 fails the check and a count of 2 passes.
            if (_colorChangedCount > 1)
            {
                configurationStep.MarkAsCompleted();

                return;
            }

            configurationStep.MarkAsNotCompleted();
        }
    }
}
