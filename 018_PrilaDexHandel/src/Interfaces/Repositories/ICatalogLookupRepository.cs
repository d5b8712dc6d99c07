using System.Collections.Generic;
using PrilaDex.Handel.Interfaces.DTO;

namespace PrilaDex.Handel.Interfaces.Repositories
{
    /// <summary>
    /// Read-only source of catalog lookup texts for one classification.
    /// </summary>
    public interface ICatalogLookupRepository
    {
        /// <summary>
        /// Zwraca teksty słownikowe dla danego id 
        /// </summary>
        /// <param name="rootId">Id klasyfikacji</param>
        /// <returns>Lista słowników</returns>
        IEnumerable<CatalogLookup> GetCatalogLookupById(int rootId);
    }
}
