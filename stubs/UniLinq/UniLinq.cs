// Replacement for the UniLinq library (LINQ for Unity's AOT players): hands on to System.Linq.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UniLinq
{
    public static class Enumerable
    {
        public static IOrderedEnumerable<T> OrderBy<T, TKey>(this IEnumerable<T> source, Func<T, TKey> keySelector) { return System.Linq.Enumerable.OrderBy(source, keySelector); }
        public static IOrderedEnumerable<T> ThenBy<T, TKey>(this IOrderedEnumerable<T> source, Func<T, TKey> keySelector) { return System.Linq.Enumerable.ThenBy(source, keySelector); }
    }
}
