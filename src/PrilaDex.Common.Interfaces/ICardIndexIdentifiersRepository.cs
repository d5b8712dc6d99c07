using System.Collections.Generic;

namespace PrilaDex.Common.Interfaces
{
    /// <summary>
    /// Reads the identifiers of the rows that a query selects.
    /// </summary>
    public interface ICardIndexIdentifiersRepository
    {
        List<int> GetIdentifiers(string sqlQuery, params object[] parameters);

        /// <summary>The identifiers read one by one as the caller enumerates them.</summary>
        IEnumerable<int> GetIdentifiersIterator(string sqlQuery, params object[] parameters);
    }
}
