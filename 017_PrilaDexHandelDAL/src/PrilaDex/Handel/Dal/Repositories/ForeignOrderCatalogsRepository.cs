/*
 * Keeps the rows of ForeignOrderCatalogs and moves order documents from one catalog to another.
 * Each public method opens its own context from the factory, finishes its database work, and
 * disposes the context before any change notice goes out. Save and Delete run a stored procedure
 * keyed by the catalog id after each SaveChanges, then report the change through
 * PublishBasUpdateChange. The two SetEntitiesCatalog overloads reassign documents, one by a SQL
 * filter and one by id list, and then publish a single notice for table ZO on the UI dispatcher.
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
    public class ForeignOrderCatalogsRepository
        : ICardIndexCatalogRepository<ForeignOrderCardIndexDTO>, IRepositoryWithCatalogs<ForeignOrderCardIndexDTO>
    {
        /// <summary>
        /// A new context comes from this factory on every call, and none is kept between calls.
        /// </summary>
        private readonly ITradeDbContextFactory tradeDbContextFactory;
        private readonly IBasUpdateSubscription basUpdate;

        public ForeignOrderCatalogsRepository(ITradeDbContextFactory tradeDbContextFactory, IBasUpdateSubscription basUpdate)
        {
            this.tradeDbContextFactory = tradeDbContextFactory;
            this.basUpdate = basUpdate;
        }

        /// <summary>
        /// The notice goes out only after SaveChanges and the procedure have both succeeded,
        /// because an exception skips it.
        /// </summary>
        public void Delete(int catalogId)
        {
            using (var db = tradeDbContextFactory.Create())
            {
                var entity = db.ForeignOrderCatalogs.Find(catalogId);
                db.Entry(entity).State = EntityState.Deleted;
                db.SaveChanges();
                // This runs after SaveChanges, so the row is already gone when
                // hm.DirectoriesDelete receives its id.
                db.Database.ExecuteSqlCommand("exec hm.DirectoriesDelete @id", new SqlParameter("@id", entity.Id));
            }

            PublishBasUpdateChange(catalogId, OperationType.Delete);
        }

        public IEnumerable<CardIndexCatalog> GetAll()
        {
            using (var db = tradeDbContextFactory.Create())
            {
                // The list is loaded while the context is still open, and the entities are handed
                // out typed as CardIndexCatalog.
                return db.ForeignOrderCatalogs.ToList<CardIndexCatalog>();
            }
        }

        /// <summary>
        /// Chooses between update and insert. For example, a catalog with Id 0 is inserted, gets
        /// its new id written back, and is published as Append, while a catalog with Id 7 that
        /// exists is changed and published as Update.
        /// </summary>
        public void Save(CardIndexCatalog catalog)
        {
            int key = 0;
            OperationType operation = OperationType.Append;

            using (var db = tradeDbContextFactory.Create())
            {
                ForeignOrderCatalog entity = null;
                // Only a positive id is looked up. A positive id with no matching row also falls
                // through to the insert branch, so the caller's id is replaced.
                if (catalog.Id > 0)
                {
                    entity = db.ForeignOrderCatalogs.Find(catalog.Id);
                }
                if (entity != null)
                {
                    entity.ParentId = catalog.ParentId;
                    entity.Name = catalog.Name;
                    operation = OperationType.Update;
                }
                else
                {
                    entity = new ForeignOrderCatalog
                    {
                        Name = catalog.Name,
                        ParentId = catalog.ParentId
                    };
                    db.Entry(entity).State = EntityState.Added;
                }

                db.SaveChanges();
                // The procedure needs the entity's id, so it runs after SaveChanges, and it runs
                // for updates as well as inserts.
                db.Database.ExecuteSqlCommand("exec hm.DirectoriesInsert @id", new SqlParameter("@id", entity.Id));

                // Writes the stored id back into the caller's object, so the caller sees the same
                // id that gets published.
                key = catalog.Id = entity.Id;
            }

            PublishBasUpdateChange(key, operation);
        }

        /// <summary>
        /// Turns the filter into a WHERE clause and updates the katalog column of HM.ZO in one
        /// statement. When the clause is null or empty nothing is updated, but the notice is still
        /// published.
        /// </summary>
        public void SetEntitiesCatalog(ICardIndexQueryFilter query, int catalogId)
        {
            using (var db = tradeDbContextFactory.Create())
            {
                var where = query.PrepareSqlSubquery();
                if (!string.IsNullOrEmpty(where))
                {
                    var sqlQuery = $"UPDATE [HM].[ZO] SET [katalog] = @catalogId WHERE {where}";
                    db.Database.ExecuteSqlCommand(sqlQuery, new SqlParameter("@catalogId", catalogId));
                }
            }
            // Invoke runs Publish on the WPF UI thread and blocks until it finishes. Record id 0
            // with Unknown names no single record.
            Application.Current.Dispatcher.Invoke(() => { basUpdate.Publish("ZO", 0, OperationType.Unknown); });
        }

        /// <summary>
        /// Works through ids in chunks of 2048, with a new context for each chunk. For example,
        /// 5000 ids give batches of 2048, 2048 and 904, then an empty batch that ends the loop.
        /// Each pass walks ids again through the stacked Skip calls, so ids must be a sequence that
        /// can be enumerated more than once.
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
                    // A failure in a later batch leaves earlier batches already saved, because
                    // each batch commits on its own.
                    foreach (var item in db.OrderDocuments.Where(x => batch.Contains(x.Id)))
                    {
                        item.CatalogId = catalogId;
                    }
                    db.SaveChanges();
                }
            }
            Application.Current.Dispatcher.Invoke(() => { basUpdate.Publish("ZO", 0, OperationType.Unknown); });
        }


        /// <summary>
        /// Shared by Save and Delete: publishes table XT with the record id and a fixed root value
        /// of 2700 in the extra data.
        /// </summary>
        private void PublishBasUpdateChange(int id, OperationType operation)
        {
            var updateData = new BasUpdateData();
            updateData["root"] = 2700.ToString();

            var info = new BasUpdateInfo
            {
                TableName = "XT",
                RecordId = id,
                Operation = operation
            };

            basUpdate.Publish(info, updateData);
        }
    }
}
