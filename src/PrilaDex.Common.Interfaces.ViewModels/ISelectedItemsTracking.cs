using System.Collections.Generic;

namespace PrilaDex.Common.Interfaces.ViewModels
{
    /// <summary>
    /// A details view part whose list of T items has a selection (the positions of a document ...).
    /// </summary>
    public interface ISelectedItemsTracking<T>
    {
        IEnumerable<T> GetSelectedItems();
    }
}
