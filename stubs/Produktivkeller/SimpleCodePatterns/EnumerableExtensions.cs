// Stand-in for Produktivkeller.SimpleCodePatterns (outside library): ForEach on any sequence.
using System;
using System.Collections.Generic;
using System.Linq;

namespace Produktivkeller.SimpleCodePatterns.Extensions
{
    public static class EnumerableExtensions
    {
        public static void ForEach<T>(this IEnumerable<T> source, Action<T> action)
        {
            // A copy first, so the action may change the collection it walks.
            foreach (T item in source.ToList()) action(item);
        }
    }
}
