using System.Collections.Generic;
using System.Linq;

namespace PrilaDex.Handel.ApplicationLayer.Extensions
{
     public static class CollectionExtensions
     {
          /// <summary>
          /// Removes entries from collection at given indexes. Calls RemoveAt from biggest index to smallest.
          /// </summary>
          public static void RemoveAtIndexes<T>(this IList<T> collection, IEnumerable<int> indexes) where T : class
          {
               foreach (int index in indexes.OrderByDescending(i => i))
                    collection.RemoveAt(index);
          }
     }
}
