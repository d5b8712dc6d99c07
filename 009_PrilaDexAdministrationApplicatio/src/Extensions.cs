/*
 * Helpers on ObservableCollection: sorting in place, building one from any sequence, and removing
 * by predicate. They work through Remove and Insert calls on the existing collection rather than
 * swapping in a new one.
 */
using System;
using System.Linq;
using System.Collections.ObjectModel;
using System.Collections.Generic;

public static class Extensions
{
    public static void Sort<T>(this ObservableCollection<T> observableColl) where T : IComparable<T>, IEquatable<T>
    {

        // The sorted copy is the target order; items are moved one at a time, so each move raises
        // the collection's change events.
        var listSorted = observableColl.OrderBy(x => x).ToList();
        int ind = 0;
        while (ind < listSorted.Count)
        {
            // Example [3,1,2] with target [1,2,3]: at index 0, 3 is removed and inserted at 2,
            // giving [1,2,3], and ind then advances past every matching position.
            if (!observableColl[ind].Equals(listSorted[ind]))
            {
                T tmp = observableColl[ind];
                observableColl.RemoveAt(ind);
                observableColl.Insert(listSorted.IndexOf(tmp), tmp);
            }
            else
            {
                ind++;
            }
        }
    }

    public static ObservableCollection<T> ToObservableCollection<T>(this IEnumerable<T> source)
    {
        var collection = new ObservableCollection<T>();

        foreach (var element in source)
        {
            collection.Add(element);
        }

        return collection;
    }

    public static int RemoveAll<T>(this ObservableCollection<T> collection, Func<T, bool> condition)
    {
        // Matches are copied to a list first so the collection is not modified while Where
        // enumerates it; the count of removed items is returned.
        var itemsToRemove = collection.Where(condition).ToList();

        foreach (var itemToRemove in itemsToRemove)
        {
            collection.Remove(itemToRemove);
        }

        return itemsToRemove.Count;
    }
}
