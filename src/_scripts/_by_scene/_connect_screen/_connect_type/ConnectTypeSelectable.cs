/*
 * An entry in the connect-type selection that opens its panel.
 */
using Produktivkeller.SimpleCoroutines;
using Produktivkeller.SimpleUiKit.Core.Select;
using Produktivkeller.SimpleUiKit.Core.Simple_UI_Element;
using UnityEngine;

namespace _scripts._by_scene._connect_screen._connect_type
{
    public class ConnectTypeSelectable : Selectable
    {
        [SerializeField] private ConnectTypePanel connectTypePanel;

        /// <summary>
        /// These are neighbour indices for directional navigation in ConnectTypes. ConnectTypes
        /// ignores up and down when the value is -1, but passes left and right to Select unchanged.
        /// </summary>
        public int indexToSelectToRight = -1;
        public int indexToSelectToLeft = -1;
        public int indexToSelectToUp = -1;
        public int indexToSelectToDown = -1;

        protected override void OnInvoke()
        {
            GetComponentInParent<SimpleUiElement>().FadeOutToLeft();
            // The panel is shown after a 0.5 delay through Coroutines.InvokeAction, giving the
            // parent's fade-out time to run first.
            StartCoroutine(Coroutines.InvokeAction(() => { connectTypePanel.Show(); }, .5f));
        }
    }
}
