// Stand-in for Produktivkeller.SimpleUiKit (outside toolkit): the settings screen's entries, in order.
using System.Collections.Generic;
using UnityEngine;

namespace Produktivkeller.SimpleUiKit.Core.Settings.Scriptable_Objects
{
    public class AllSettings : ScriptableObject
    {
        public List<SettingsItem> settingsItems = new List<SettingsItem>();
    }
}
