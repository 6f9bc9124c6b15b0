// Stand-in for the ReIconed 2 asset (input-icon asset): a text with input-action icons in it; the
// format text is shown as is in the TMP_Text of its object (no icons are drawn).
using TMPro;
using UnityEngine;

namespace CyneVik
{
    public class ReIconedTMPActionPlus : MonoBehaviour
    {
        public void SetFormatText(string formatText)
        {
            TMP_Text text = GetComponent<TMP_Text>();
            if (text != null)
                text.text = formatText;
        }
    }
}
