// Stand-in for ModestTree (Zenject's helper library): the IsEmpty sequence extension.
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
    }
}
