/*
 * Passes the input field's current text to the destination's SetFormatText each time DoSetText is
 * called.
 */
using TMPro;
using UnityEngine;

namespace CyneVik
{
    public class SetText : MonoBehaviour
    {
        public TMP_InputField textSource;
        public ReIconedTMPActionPlus destination;
    
        public void DoSetText()
        {
            destination.SetFormatText(textSource.text);
        }
    }
}
