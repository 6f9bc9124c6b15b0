using System.Collections.Generic;
using Produktivkeller.SimpleTools.Transform_Handling;
using Zenject;
using UnityEngine;

namespace _scripts._pages
{
    /// <summary>
    /// Builds one indicator per page and highlights the selected one; a single page or none shows
    /// no indicators.
    /// </summary>
    public class Pages : MonoBehaviour
    {
        [SerializeField] private GameObject pagePrefab;

        [Inject] private DiContainer _diContainer;

        private List<Page> _pageEntries;

        public void Create(int pageCount)
        {
            // Old indicators are cleared first so repeated calls never stack entries.
            ChildDeleter.DeleteAllChildren(transform);

            // With zero or one page the old list is dropped, so Select does nothing until the next
            // Create with more than one page.
            if (pageCount <= 1)
            {
                _pageEntries = null;
                return;
            }

            _pageEntries = new List<Page>();
            for (var i = 0; i < pageCount; i++)
            {
                // Instantiated through the container so any injected fields on the prefab get
                // filled.
                var entryInstance = _diContainer.InstantiatePrefabForComponent<Page>(pagePrefab, transform);
                _pageEntries.Add(entryInstance);
            }
        }

        /// <summary>
        /// Index must be within 0 and pageCount - 1 of the last Create with more than one page.
        /// </summary>
        public void Select(int index)
        {
            if (_pageEntries == null)
            {
                return;
            }

            _pageEntries.ForEach(p => { p.Default(); });
            _pageEntries[index].Highlight();
        }
    }
}
