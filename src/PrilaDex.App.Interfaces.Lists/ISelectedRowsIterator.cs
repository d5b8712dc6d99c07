using System.Collections.Generic;

namespace PrilaDex.App.Interfaces.Lists
{
    /// <summary>
    /// The ids of the selected rows of a list.
    /// </summary>
    public interface ISelectedRowsIterator
    {
        IEnumerable<int> SelectedRowsId { get; }

        int SelectedRowsCount { get; }
    }
}
