/*
 * Base type for catalog providers. Each subclass gives a root value, a table name and a column
 * name, and returns its catalogs and documents from the trade context it is given.
 */
using System.Collections.Generic;
using System.Data.Entity;
using PrilaDex.Common.Interfaces.Entities;
using PrilaDex.Handel.BusinessLayer.Entities.Documents;

namespace PrilaDex.Handel.Dal.Providers
{
    public abstract class BaseCatalogProvider<T> : ICatalogProvider<T>
    {
        public abstract string Root { get; }
        public abstract string TableName { get; }
        public abstract string ColumnName { get; }

        public abstract IEnumerable<T> GetCatalogs(ITradeDbContext tradeDbContext);

        public abstract IEnumerable<IDocumentBase> GetDocuments(ITradeDbContext tradeDbContext);

        /// <summary>
        /// Changes how the context tracks the catalog, for example to Added, Modified or Deleted.
        /// The change is written only when the context saves.
        /// </summary>
        public virtual void SetEntryState(ITradeDbContext tradeDbContext, CardIndexCatalog catalog, EntityState state)
        {
            tradeDbContext.Entry(catalog).State = state;
        }
    }
}
