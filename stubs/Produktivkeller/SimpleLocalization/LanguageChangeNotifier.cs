// Stand-in for Produktivkeller.SimpleLocalization (outside toolkit): tells every live ILocalized component of
// a language change.
using System.Linq;
using Produktivkeller.SimpleLocalization.Unity.Components;
using UnityEngine;

namespace Produktivkeller.SimpleLocalization.Core.Servicing
{
    public static class LanguageChangeNotifier
    {
        public static void NotifyAll()
        {
            foreach (var localized in Object.FindObjectsOfType<MonoBehaviour>().OfType<ILocalized>().ToList())
            {
                localized.OnLanguageHasChanged();
            }
        }
    }
}
