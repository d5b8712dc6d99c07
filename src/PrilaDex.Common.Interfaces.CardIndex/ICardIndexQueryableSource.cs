using System.Data;

namespace PrilaDex.Common.Interfaces.CardIndex
{
    /// <summary>
    /// The data of a card index read as a table: the columns, the filter and the sort.
    /// </summary>
    public interface ICardIndexQueryableSource
    {
        DataTable GetDataTable(string[] columns, string where, string[] columnsToSort, bool[] columnsSortedDescending);
    }
}
