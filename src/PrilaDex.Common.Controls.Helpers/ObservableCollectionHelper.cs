using System.Collections.Generic;

namespace PrilaDex.Common.Controls.Helpers
{
    public static class ObservableCollectionHelper
    {
        /// <summary>Adds the items to the collection, in order (an observable collection raises a change for each).</summary>
        public static void AddRange<T>(this ICollection<T> collection, IEnumerable<T> items)
        {
            if (items == null)
                return;
            foreach (var item in items)
                collection.Add(item);
        }
    }
}
