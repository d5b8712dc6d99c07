using System;
using System.Collections;
using System.Collections.Generic;

namespace PrilaDex.Common.Controls.Helpers
{
    public static class EnumerableExtensions
    {
        /// <summary>Runs the action on each element, in order.</summary>
        public static void ForEach<T>(this IEnumerable<T> source, Action<T> action)
        {
            foreach (var item in source)
                action(item);
        }

        /// <summary>The remaining items of an enumerator (such as an element's logical children), copied to a list.</summary>
        public static List<object> ToList(this IEnumerator source)
        {
            var list = new List<object>();
            while (source != null && source.MoveNext())
                list.Add(source.Current);
            return list;
        }
    }
}
