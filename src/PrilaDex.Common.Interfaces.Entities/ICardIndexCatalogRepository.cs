using System.Collections.Generic;

namespace PrilaDex.Common.Interfaces.Entities
{
    /// <summary>
    /// The catalogs of the card index of items of type T.
    /// </summary>
    public interface ICardIndexCatalogRepository<T>
    {
        IEnumerable<CardIndexCatalog> GetAll();

        /// <summary>Adds the catalog (Id 0, the new Id is written back) or changes it.</summary>
        void Save(CardIndexCatalog catalog);

        void Delete(int catalogId);
    }
}
