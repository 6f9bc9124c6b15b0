// Stand-in for Produktivkeller.SimpleLocalization (outside toolkit): a component told when the language changes.
using UnityEngine;

namespace Produktivkeller.SimpleLocalization.Unity.Components
{
    public interface ILocalized
    {
        GameObject gameObject { get; }

        void OnLanguageHasChanged();
    }
}
