using System.Collections.Generic;

namespace PrilaDex.App.Interfaces.Lists
{
    /// <summary>
    /// Reads the identifiers of the rows that a query selects.
    /// </summary>
    public interface ICardIndexIdentifiersRepository
    {
        List<int> GetIdentifiers(string sqlQuery, params object[] parameters);

        /// <summary>The same ids as GetIdentifiers, read as they are enumerated.</summary>
        IEnumerable<int> GetIdentifiersIterator(string sqlQuery, params object[] parameters);
    }
}
