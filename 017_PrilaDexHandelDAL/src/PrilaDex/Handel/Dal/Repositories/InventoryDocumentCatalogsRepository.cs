/*
 * Keeps the rows of InventoryDocumentCatalogs. It can read all of them, insert one, change the
 * name and parent of one, or delete one, and each call uses its own short-lived context. Unlike
 * the order repositories, it calls no stored procedure after saving. Change notices go out after
 * the context is disposed. Save sends its notice through PublishBasUpdateChange with a root value
 * of 2500, while Delete publishes table XT and the id directly, without that extra data.
 */
using PrilaDex.App.Interfaces.BasUpdate;
using PrilaDex.Common.Interfaces;
using PrilaDex.Common.Interfaces.Entities;
using PrilaDex.Handel.BusinessLayer.Entities.Documents;
using System.Collections.Generic;
using System.Data.Entity;
using System.Data.SqlClient;
using System.Linq;

using PrilaDex.Handel.Interfaces.DTO;

namespace PrilaDex.Handel.Dal.Repositories
{
    public class InventoryDocumentCatalogsRepository : ICardIndexCatalogRepository<InventoryDocumentCardIndexDTO>
    {
        private readonly ITradeDbContextFactory tradeDbContextFactory;
        private readonly IBasUpdateSubscription basUpdate;

        public InventoryDocumentCatalogsRepository(ITradeDbContextFactory tradeDbContextFactory, IBasUpdateSubscription basUpdate)
        {
            this.tradeDbContextFactory = tradeDbContextFactory;
            this.basUpdate = basUpdate;
        }

        /// <summary>
        /// The notice is sent only after SaveChanges succeeds, since an exception skips it.
        /// </summary>
        public void Delete(int catalogId)
        {
            using (var db = tradeDbContextFactory.Create())
            {
                var entity = db.InventoryDocumentCatalogs.Find(catalogId);
                db.Entry(entity).State = EntityState.Deleted;
                db.SaveChanges();
            }

            basUpdate.Publish("XT",
                                        catalogId,
                                        OperationType.Delete
                                    );
        }

        public IEnumerable<CardIndexCatalog> GetAll()
        {
            using (var db = tradeDbContextFactory.Create())
            {
                // The list is loaded inside the using block, so the caller gets loaded data, typed
                // as CardIndexCatalog, after the context is disposed.
                return db.InventoryDocumentCatalogs.ToList<CardIndexCatalog>();
            }
        }

        /// <summary>
        /// A positive id that is found means an update. Anything else is inserted, and the new id
        /// is written back to catalog.Id and published as Append.
        /// </summary>
        public void Save(CardIndexCatalog catalog)
        {
            int key = 0;
            OperationType operation = OperationType.Append;
            using (var db = tradeDbContextFactory.Create())
            {
                InventoryDocumentCatalog entity = null;
                // A zero or negative id is never looked up, and a positive id with no row is
                // inserted under a new id.
                if (catalog.Id > 0)
                {
                    entity = db.InventoryDocumentCatalogs.Find(catalog.Id);
                }
                if (entity != null)
                {
                    entity.ParentId = catalog.ParentId;
                    entity.Name = catalog.Name;
                    operation = OperationType.Update;
                }
                else
                {
                    entity = new InventoryDocumentCatalog { Name = catalog.Name, ParentId = catalog.ParentId };
                    db.Entry(entity).State = EntityState.Added;
                }
                db.SaveChanges();
                // The id is read after SaveChanges, so an inserted row already carries its stored
                // id here.
                key = catalog.Id = entity.Id;
            }
            PublishBasUpdateChange(key, operation);
        }


        /// <summary>
        /// Publishes table XT with the record id and the operation, plus a fixed root value of 2500
        /// in the extra data.
        /// </summary>
        private void PublishBasUpdateChange(int id, OperationType operation)
        {
            var updateData = new BasUpdateData();
            updateData["root"] = 2500.ToString();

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
