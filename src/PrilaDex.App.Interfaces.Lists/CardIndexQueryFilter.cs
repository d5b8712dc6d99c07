/*
 * Builds SQL text that picks a card index's rows from one filter string, which is either a plain
 * condition on the table or a selection starting with "?", where "?" stands for an identifier
 * column. Each builder returns an empty string for a null or empty filter.
 */
namespace PrilaDex.App.Interfaces.Lists
{
    /// <summary>
    /// The rows of a card index given by its filter, its table (or table function) and identifier
    /// column. A filter that starts with "?" is a selection ("? IN (1,2,3)") in which "?" stands for
    /// the identifier column.
    /// </summary>
    public class CardIndexQueryFilter : ICardIndexQueryFilter
    {
        public CardIndexQueryFilter(string filter, string tableName, string identifierColumnName, int selectedRowsCount)
        {
            Filter = filter;
            TableName = tableName;
            IdentifierColumnName = identifierColumnName;
            SelectedRowsCount = selectedRowsCount;
        }

        public string Filter { get; }

        public string TableName { get; }

        public string IdentifierColumnName { get; }

        public int SelectedRowsCount { get; }

        /// <summary>
        /// Only the first character is checked, so a selection is written straight onto a column
        /// and never wrapped in a subquery.
        /// </summary>
        private bool IsSelection => Filter != null && Filter.StartsWith("?");

        public string PrepareSqlSubquery(string idColumnName = null)
        {
            return PrepareSqlSubquery(idColumnName, TableName);
        }

        public string PrepareSqlSubqueryWithParameters(string idColumnName, string functionParameters)
        {
            // For example, TableName "fn" with parameters "1, 2" gives the source "fn(1, 2)"; a
            // selection filter never uses the source.
            return PrepareSqlSubquery(idColumnName, $"{TableName}({functionParameters})");
        }

        public string PrepareSqlQueryForIdentifiers()
        {
            if (string.IsNullOrEmpty(Filter))
            {
                return string.Empty;
            }

            return $"SELECT {IdentifierColumnName} FROM {TableName} WHERE {PrepareWhere()}";
        }

        public string PrepareWhere()
        {
            if (string.IsNullOrEmpty(Filter))
            {
                return string.Empty;
            }

            // For example, IdentifierColumnName "Id" and Filter "? IN (1,2,3)" give "Id IN
            // (1,2,3)".
            return IsSelection ? IdentifierColumnName + Filter.Substring(1) : Filter;
        }

        private string PrepareSqlSubquery(string idColumnName, string source)
        {
            if (string.IsNullOrEmpty(Filter))
            {
                return string.Empty;
            }

            // A column given here changes only the outer side of the condition; the inner SELECT
            // still reads IdentifierColumnName.
            string column = string.IsNullOrEmpty(idColumnName) ? IdentifierColumnName : idColumnName;
            if (IsSelection)
            {
                return column + Filter.Substring(1);
            }

            return $"{column} IN (SELECT {IdentifierColumnName} FROM {source} WHERE {Filter})";
        }
    }
}
