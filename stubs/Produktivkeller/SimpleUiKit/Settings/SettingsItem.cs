// Stand-in for Produktivkeller.SimpleUiKit (outside toolkit): one entry of the settings screen; its label is the
// text of "settings.<id>".
using UnityEngine;

namespace Produktivkeller.SimpleUiKit.Core.Settings.Scriptable_Objects
{
    public class SettingsItem : ScriptableObject
    {
        public string id;
    }
}
