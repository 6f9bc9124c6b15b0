// Stand-in for Produktivkeller.SimpleInput (outside library): which controller-map categories are on.
// Held state only: all the game's categories, or none while the debug console is open.
using System.Collections.Generic;

namespace Produktivkeller.SimpleInput
{
    public abstract class AbstractControllerMaps
    {
        public bool IsInDebugConsoleMode { get; private set; }

        public List<int> EnabledCategories
        {
            get { return IsInDebugConsoleMode ? new List<int>() : ProvideAllCategories(); }
        }

        protected abstract List<int> ProvideAllCategories();

        public void SwitchToDebugConsoleMode()
        {
            IsInDebugConsoleMode = true;
        }

        public void LeaveDebugConsoleMode()
        {
            IsInDebugConsoleMode = false;
        }
    }
}
