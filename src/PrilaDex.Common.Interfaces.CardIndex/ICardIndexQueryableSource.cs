using System;
using System.Data;
using System.Linq;

namespace PrilaDex.Common.Interfaces.CardIndex
{
    /// <summary>
    /// The data of a card index: its query with the filter in force, and the same read as a table
    /// (the columns, the filter and the sort).
    /// </summary>
    public interface ICardIndexQueryableSource
    {
        /// <summary>The query was replaced (the grid reloads).</summary>
        event EventHandler QueryChanged;

        IQueryable Query { get; }

        /// <summary>The name the grid's description (table and columns) is read by.</summary>
        string DescriptionName { get; }

        PrilaDex.App.Interfaces.DynamicDataAccess.IColumnDynamicPropertyData[] ColumnDescriptions { get; }

        /// <summary>The columns read from joined tables under an alias ("alias.Field"): the dimensions of the card index.</summary>
        PrilaDex.App.Interfaces.DynamicDataAccess.IColumnDynamicPropertyData[] DimensionsColumnDescriptions { get; }

        /// <summary>The filter in force, as criteria text.</summary>
        string FilterString { get; set; }

        /// <summary>Called after FilterString was set.</summary>
        void OnFilterStringChanged();

        DataTable GetDataTable(string[] columns, string where, string[] columnsToSort, bool[] columnsSortedDescending);
    }
}
