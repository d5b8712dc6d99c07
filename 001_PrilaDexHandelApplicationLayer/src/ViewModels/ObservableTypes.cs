/*
 * Signature for notifying that a positions collection was swapped, old and new.
 */
using System.Collections.ObjectModel;

namespace PrilaDex.Handel.ApplicationLayer.ViewModels
{
    public delegate void PositionsCollectionReplaced<T>(ObservableCollection<T> oldCollection, ObservableCollection<T> newCollection);
}
