using System.Linq;

namespace PrilaDex.App.Interfaces.QuerySources
{
    /// <summary>
    /// A list source handed to a grid in place of the query itself; the grid reads its rows from
    /// <see cref="Source"/>.
    /// </summary>
    public interface IQueryableSourceWrapper
    {
        IQueryable Source { get; }
    }
}
