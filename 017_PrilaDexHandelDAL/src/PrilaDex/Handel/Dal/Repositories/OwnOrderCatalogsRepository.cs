/*
 * Keeps the rows of OwnOrderCatalogs and moves order documents from one catalog to another. Each
 * method opens a context from the factory, does its work, and disposes the context before
 * publishing. Save and Delete follow SaveChanges with the hm.DirectoriesInsert or
 * hm.DirectoriesDelete procedure keyed by the catalog id, and then publish table XT with the id
 * and operation, without root data. The SetEntitiesCatalog overloads update documents either by a
 * SQL filter on HM.ZO or by batched id lists, and then publish one notice for ZO on the UI
 * dispatcher.
 */
using PrilaDex.App.Interfaces.BasUpdate;
using PrilaDex.Common.Interfaces;
using PrilaDex.Common.Interfaces.Entities;
using PrilaDex.Handel.BusinessLayer.Entities.Documents;
using System.Data.Entity;
using System.Data.SqlClient;
using System.Linq;
using System.Windows;

using PrilaDex.App.Interfaces.Lists;
using PrilaDex.Handel.BusinessLayer.Entities;
using System.Collections.Generic;

using PrilaDex.Handel.Interfaces.DTO.Orders;

namespace PrilaDex.Handel.Dal.Repositories
{
    public class OwnOrderCatalogsRepository
        : ICardIndexCatalogRepository<OwnOrderCardIndexDTO>, IRepositoryWithCatalogs<OwnOrderCardIndexDTO>
    {
        private readonly ITradeDbContextFactory tradeDbContextFactory;
        private readonly IBasUpdateSubscription basUpdate;

        public OwnOrderCatalogsRepository(ITradeDbContextFactory tradeDbContextFactory, IBasUpdateSubscription basUpdate)
        {
            this.tradeDbContextFactory = tradeDbContextFactory;
            this.basUpdate = basUpdate;
        }

        /// <summary>
        /// The order of steps is delete, then save, then run the procedure, then dispose, then
        /// publish. An exception at any step skips the notice.
        /// </summary>
        public void Delete(int catalogId)
        {
            using (var db = tradeDbContextFactory.Create())
            {
                var entity = db.OwnOrderCatalogs.Find(catalogId);
                db.Entry(entity).State = EntityState.Deleted;
                db.SaveChanges();
                // Uses the id of the entity that was just deleted, which the procedure receives
                // after the row is gone.
                db.Database.ExecuteSqlCommand("exec hm.DirectoriesDelete @id", new SqlParameter("@id", entity.Id));
            }

            basUpdate.Publish("XT",
                catalogId,
                OperationType.Delete);
        }

        public IEnumerable<CardIndexCatalog> GetAll()
        {
            using (var db = tradeDbContextFactory.Create())
            {
                // Loaded before the context is disposed, and typed as CardIndexCatalog for
                // callers.
                return db.OwnOrderCatalogs.ToList<CardIndexCatalog>();
            }
        }

        /// <summary>
        /// For example, a catalog with Id 0 is inserted and published as Append under its new id,
        /// while a catalog with an existing positive Id is renamed or moved and published as
        /// Update.
        /// </summary>
        public void Save(CardIndexCatalog catalog)
        {
            int key = 0;
            OperationType operation = OperationType.Append;
            using (var db = tradeDbContextFactory.Create())
            {
                OwnOrderCatalog entity = null;
                // A positive id with no row falls through to insert, so the caller's id is
                // replaced by the new one.
                if (catalog.Id > 0)
                {
                    entity = db.OwnOrderCatalogs.Find(catalog.Id);
                }
                if (entity != null)
                {
                    entity.ParentId = catalog.ParentId;
                    entity.Name = catalog.Name;
                    operation = OperationType.Update;
                }
                else
                {
                    entity = new OwnOrderCatalog
                    {
                        Name = catalog.Name,
                        ParentId = catalog.ParentId
                    };
                    db.Entry(entity).State = EntityState.Added;
                }

                db.SaveChanges();
                // Runs after SaveChanges so the id exists, and it runs for both inserts and
                // updates.
                db.Database.ExecuteSqlCommand("exec hm.DirectoriesInsert @id", new SqlParameter("@id", entity.Id));

                // The caller's catalog now carries the stored id, and the same id is published
                // below.
                key = catalog.Id = entity.Id;
            }

            basUpdate.Publish("XT",
                                        key,
                                        operation);
        }

        public void SetEntitiesCatalog(ICardIndexQueryFilter query, int catalogId)
        {
            using (var db = tradeDbContextFactory.Create())
            {
                var where = query.PrepareSqlSubquery();
                if (!string.IsNullOrEmpty(where))
                {
                    // The filter supplies the WHERE text. Only the catalog id goes in as a
                    // parameter.
                    var sqlQuery = $"UPDATE [HM].[ZO] SET [katalog] = @catalogId WHERE {where}";
                    db.Database.ExecuteSqlCommand(sqlQuery, new SqlParameter("@catalogId", catalogId));
                }
            }
            // Invoke blocks until Publish has run on the WPF UI thread. Id 0 and Unknown name no
            // single record.
            Application.Current.Dispatcher.Invoke(() => { basUpdate.Publish("ZO", 0, OperationType.Unknown); });
        }

        /// <summary>
        /// Updates in chunks of 2048 ids with a new context for each chunk. For example, 3000 ids
        /// give batches of 2048 and 952, then an empty batch that stops the loop. The stacked Skip
        /// calls enumerate ids again on each pass.
        /// </summary>
        public void SetEntitiesCatalog(IEnumerable<int> ids, int catalogId)
        {
            var toUpdate = ids;
            while (true)
            {
                var batch = toUpdate.Take(2048);
                toUpdate = toUpdate.Skip(2048);
                if (batch.Count() == 0) break;

                using (var db = tradeDbContextFactory.Create())
                {
                    // Each chunk commits separately, so if a later chunk fails, the earlier ones
                    // stay saved.
                    foreach (var item in db.OrderDocuments.Where(x => batch.Contains(x.Id)))
                    {
                        item.CatalogId = catalogId;
                    }
                    db.SaveChanges();
                }
            }
            Application.Current.Dispatcher.Invoke(() => { basUpdate.Publish("ZO", 0, OperationType.Unknown); });
        }
    }
}
