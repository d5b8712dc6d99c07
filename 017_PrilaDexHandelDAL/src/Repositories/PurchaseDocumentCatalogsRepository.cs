/*
 * Stores the catalog tree used by the purchase document card index. Each call opens a trade
 * context from the injected factory, changes PurchaseDocumentCatalogs and saves. After the context
 * is disposed, it publishes a change notification under the 'XT' name through
 * IBasUpdateSubscription. Save handles both insert and update, and it writes the saved row's key
 * back into the caller's object, so the published id and the caller's object agree.
 */
using PrilaDex.App.Interfaces.BasUpdate;
using PrilaDex.Common.Interfaces;
using PrilaDex.Common.Interfaces.Entities;
using PrilaDex.Handel.Dal;
using PrilaDex.Handel.BusinessLayer.Entities.Documents;
using System.Collections.Generic;
using System.Data;
using System.Data.Entity;
using System.Linq;

namespace PrilaDex.Handel.Dal.Repositories
{
    public class PurchaseDocumentCatalogsRepository : ICardIndexCatalogRepository<Forte.Handel.Purchase.Interfaces.DTO.PurchaseCardIndexDTO>
    {
        private readonly ITradeDbContextFactory tradeDbContextFactory;
        private readonly IBasUpdateSubscription basUpdate;
        #region Konstruktory

        public PurchaseDocumentCatalogsRepository(
            ITradeDbContextFactory tradeDbContextFactory,
            IBasUpdateSubscription basUpdate)
        {
            this.tradeDbContextFactory = tradeDbContextFactory;
            this.basUpdate = basUpdate;
        }

        #endregion

        #region ICardIndexCatalogRepository Members

        /// <summary>
        /// Looks up the catalog by key and marks it Deleted; the delete notification is sent only
        /// after SaveChanges has run and the context has been disposed.
        /// </summary>
        public void Delete(int catalogId)
        {
            using (var dbContext = tradeDbContextFactory.Create())
            {
                var toDelete = dbContext.PurchaseDocumentCatalogs.Find(catalogId);
                dbContext.Entry(toDelete).State = EntityState.Deleted;
                dbContext.SaveChanges();
            }
            basUpdate.Publish("XT", catalogId, PrilaDex.App.Interfaces.BasUpdate.OperationType.delete);
        }

        public IEnumerable<CardIndexCatalog> GetAll()
        {
            using (var dbContext = tradeDbContextFactory.Create())
            {
                // ToList loads the rows before the context is disposed, so callers receive
                // materialized objects rather than a live query.
                return dbContext.PurchaseDocumentCatalogs.ToList();
            }
        }

        public void Save(CardIndexCatalog catalog)
        {
            int id = 0;
            var operation = PrilaDex.App.Interfaces.BasUpdate.OperationType.insert;
            using (var dbContext = tradeDbContextFactory.Create())
            {
                PurchaseDocumentCatalog cat = null;
                // Ids of 0 or below skip the lookup and go straight to insert. A positive id that
                // is not found also falls through to insert: for example, Id 7 missing from the
                // table creates a new row, and catalog.Id is replaced by that row's generated key.
                if (catalog.Id > 0)
                {
                    cat = dbContext.PurchaseDocumentCatalogs.Find(catalog.Id);
                }

                if (cat != null)
                {
                    cat.ParentId = catalog.ParentId;
                    cat.Name = catalog.Name;
                    operation = PrilaDex.App.Interfaces.BasUpdate.OperationType.update;
                }
                else
                {
                    cat = new PurchaseDocumentCatalog
                    {
                        Name = catalog.Name,
                        ParentId = catalog.ParentId
                    };
                    dbContext.Entry(cat).State = EntityState.Added;
                }

                dbContext.SaveChanges();
                // The key is read after SaveChanges, when a newly added row already carries its
                // database-generated id.
                id = catalog.Id = cat.Id;
            }
            basUpdate.Publish("XT", id, operation);
        }

        #endregion
    }
}
