using System.Collections.Generic;
using System.Linq;

namespace PrilaDex.Common.SQL.DAL.DynamicDataAccess
{
    /// <summary>
    /// Makes the query of a table (or view) known only at run time: its rows as objects with a
    /// property for each field, limited to the ids that a SQL query selects when one is given.
    /// </summary>
    public interface IDynamicQueryGenerator
    {
        IQueryable GenerateQuery(string schemaName, string tableName, IList<IDynamicPropertyData> fields, string idsFilterQuery);
    }
}
