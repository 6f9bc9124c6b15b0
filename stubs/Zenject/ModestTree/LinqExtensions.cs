// Stand-in for ModestTree (Zenject's helper library): the IsEmpty and IndexOf sequence extensions.
using System.Collections.Generic;
using System.Linq;

namespace ModestTree
{
    public static class LinqExtensions
    {
        public static bool IsEmpty<T>(this IEnumerable<T> sequence)
        {
            return !sequence.Any();
        }

        public static int IndexOf<T>(this IList<T> list, T item)
        {
            return list.IndexOf(item);
        }
    }
}
