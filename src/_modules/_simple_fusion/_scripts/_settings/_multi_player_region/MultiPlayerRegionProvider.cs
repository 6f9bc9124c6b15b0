/*
 * Adapts MultiPlayerRegion to a settings single-select control. The count, localized labels and
 * initial index all come from it, and each selection change is persisted through it at once.
 */
using System.Collections.Generic;
using Produktivkeller.SimpleUiKit.Core.Settings.Interface;
using UnityEngine;
using Zenject;

namespace _modules._simple_fusion._scripts._settings._multi_player_region
{
    public class MultiPlayerRegionProvider : MonoBehaviour, ISettingsSingleSelectProvider
    {
        private List<string> _options;

        [Inject] private MultiPlayerRegion _multiPlayerRegion;

        public string GetLocalizedOption(int index)
        {
            return _multiPlayerRegion.GetName(index);
        }

        public void OnSelectionChanged(int index)
        {
            _multiPlayerRegion.Change(index);
        }

        public int GetInitialIndex()
        {
            return _multiPlayerRegion.GetCurrentIndex();
        }

        public int GetCount()
        {
            return _multiPlayerRegion.GetCount();
        }

        public string GetId()
        {
            // Same string as the player-prefs key that MultiPlayerRegion uses.
            return "multi-player-region";
        }
    }
}
