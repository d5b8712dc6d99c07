namespace PrilaDex.App.Interfaces.Lists
{
    /// <summary>
    /// The rows of a card index (all those filtered, or those selected) as SQL: a condition on an
    /// identifier column, or a query that reads the identifiers.
    /// </summary>
    public interface ICardIndexQueryFilter
    {
        int SelectedRowsCount { get; }

        /// <summary>A condition "column IN (...)" on the column (the card index identifier when null); empty for no rows.</summary>
        string PrepareSqlSubquery(string idColumnName = null);

        /// <summary>Like PrepareSqlSubquery, for a card index read from a table function with the parameters.</summary>
        string PrepareSqlSubqueryWithParameters(string idColumnName, string functionParameters);

        /// <summary>A query that reads the identifiers of the rows; empty for no rows.</summary>
        string PrepareSqlQueryForIdentifiers();

        /// <summary>The condition on the card index's own table that picks the rows; empty for every row.</summary>
        string PrepareWhere();
    }
}
