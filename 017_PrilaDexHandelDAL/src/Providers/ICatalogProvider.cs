/*
 * Per-catalog-type provider: it names its root, table and column, reads catalogs and documents
 * from a context the caller passes in, and sets a CardIndexCatalog's EF entry state on that same
 * context.
 */
using PrilaDex.Common.Interfaces.DAL;
using PrilaDex.Common.Interfaces.Entities;
using PrilaDex.Handel.BusinessLayer.Entities.Documents;
using System.Collections.Generic;
using System.Data.Entity;

namespace PrilaDex.Handel.Dal.Providers
{
    public interface ICatalogProvider<T>
    {
        string Root { get; }

        string TableName { get; }
        string ColumnName { get; }

        IEnumerable<T> GetCatalogs(ITradeDbContext tradeDbContext);
        IEnumerable<IDocumentBase> GetDocuments(ITradeDbContext tradeDbContext);
        void SetEntryState(ITradeDbContext tradeDbContext, CardIndexCatalog catalog, EntityState state);
    }
}
