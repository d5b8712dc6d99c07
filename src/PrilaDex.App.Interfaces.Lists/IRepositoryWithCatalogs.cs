namespace PrilaDex.App.Interfaces.Lists
{
    /// <summary>
    /// A repository of card index items (of type T) that can move items into a catalog.
    /// </summary>
    public interface IRepositoryWithCatalogs<T>
    {
        /// <summary>Puts the items that the query selects into the catalog.</summary>
        void SetEntitiesCatalog(ICardIndexQueryFilter query, int catalogId);

        /// <summary>Puts the items into the catalog.</summary>
        void SetEntitiesCatalog(System.Collections.Generic.IEnumerable<int> ids, int catalogId);
    }
}
