// Stand-in for Produktivkeller.SimpleUiKit (outside toolkit): a list of Selectables of which one at a time is
// selected. Next and previous skip entries that are not selectable and stop at the ends. Destroyed entries
// drop out of the list. Deselecting all keeps the active index, so that next and previous go on from it.
using System.Collections.Generic;
using UnityEngine;

namespace Produktivkeller.SimpleUiKit.Core.Select
{
    public class SingleSelect : MonoBehaviour
    {
        private readonly List<Selectable> _selectables = new List<Selectable>();
        private Selectable _current;
        private bool _isSelected;

        protected virtual void Start()
        {
            SearchForNewSelectables();
        }

        private List<Selectable> Selectables
        {
            get
            {
                _selectables.RemoveAll(s => !s);
                return _selectables;
            }
        }

        public void RegisterSelectable(Selectable selectable)
        {
            if (!_selectables.Contains(selectable)) _selectables.Add(selectable);
        }

        public void ClearSelectables()
        {
            _selectables.Clear();
            _current = null;
            _isSelected = false;
        }

        public void SearchForNewSelectables()
        {
            foreach (var selectable in GetComponentsInChildren<Selectable>()) RegisterSelectable(selectable);
        }

        public int GetCount()
        {
            return Selectables.Count;
        }

        /// <summary>
        /// -1 while nothing was selected yet.
        /// </summary>
        public int GetActiveIndex()
        {
            return _current ? Selectables.IndexOf(_current) : -1;
        }

        public Selectable GetCurrent()
        {
            return GetActiveIndex() >= 0 ? _current : null;
        }

        public void Select(Selectable selectable)
        {
            Select(Selectables.IndexOf(selectable));
        }

        /// <summary>
        /// An index outside the list leaves the selection as it is.
        /// </summary>
        public void Select(int index, bool deselectOthersImmediately = false)
        {
            if (index < 0 || index >= Selectables.Count || (Selectables[index] == _current && _isSelected)) return;
            if (_current && _isSelected)
            {
                if (deselectOthersImmediately) _current.DeselectImmediate();
                else _current.Deselect();
            }
            _current = Selectables[index];
            _isSelected = true;
            _current.Select();
        }

        public void SelectImmediate(int index)
        {
            if (index < 0 || index >= Selectables.Count) return;
            if (_current && _current != Selectables[index]) _current.DeselectImmediate();
            _current = Selectables[index];
            _isSelected = true;
            _current.SelectImmediate();
        }

        public void SelectNext()
        {
            var next = FindSelectable(GetActiveIndex() + 1, 1);
            if (next >= 0) Select(next);
        }

        public void SelectPrevious()
        {
            var previous = FindSelectable(GetActiveIndex() - 1, -1);
            if (previous >= 0) Select(previous);
        }

        public void SelectFirstAvailable()
        {
            var first = FindSelectable(0, 1);
            if (first >= 0) Select(first);
        }

        public virtual void SelectImmediateFirstAvailable()
        {
            var first = FindSelectable(0, 1);
            if (first >= 0) SelectImmediate(first);
        }

        public void InvokeSelectable()
        {
            var current = GetCurrent();
            if (current && current.IsSelectable()) current.Invoke();
        }

        public void DeselectAll()
        {
            if (_current && _isSelected) _current.Deselect();
            _isSelected = false;
        }

        public void DeselectAllImmediate()
        {
            foreach (var selectable in Selectables) selectable.DeselectImmediate();
            _isSelected = false;
        }

        private int FindSelectable(int from, int step)
        {
            if (from < 0) from = step > 0 ? 0 : -1;
            for (var i = from; i >= 0 && i < Selectables.Count; i += step)
            {
                if (Selectables[i].IsSelectable()) return i;
            }
            return -1;
        }
    }
}
