using System.Linq;

namespace PrilaDex.App.Interfaces.DynamicDataAccess
{
    /// <summary>
    /// A data context built for a table at run time: its rows as a query, limited by an optional
    /// SQL query of ids.
    /// </summary>
    public interface IDynamicDbBase
    {
        /// <summary>A query that selects the ids of the rows to read; null for all rows.</summary>
        string IdsFilterQuery { get; set; }

        IQueryable GetIQuerable();
    }
}
