/*
 * Keeps the rows of SaleDocumentCatalogs. It reads all of them, inserts or updates one, and
 * deletes one, each in its own context from the factory. No stored procedure is called after
 * saving. Every change is reported after the context is disposed, through PublishBasUpdateChange,
 * with table XT and a fixed root value of 2300.
 */
using PrilaDex.App.Interfaces.BasUpdate;
using PrilaDex.Common.Interfaces;
using PrilaDex.Common.Interfaces.Entities;
using PrilaDex.Handel.BusinessLayer.DTO;
using PrilaDex.Handel.BusinessLayer.Entities.Documents;
using System.Collections.Generic;
using System.Data.Entity;
using System.Data.SqlClient;
using System.Linq;

namespace PrilaDex.Handel.Dal.Repositories
{
    public class SaleDocumentCatalogsRepository : ICardIndexCatalogRepository<SaleDocumentListDto>
    {
        private readonly ITradeDbContextFactory tradeDbContextFactory;
        private readonly IBasUpdateSubscription basUpdate;

        public SaleDocumentCatalogsRepository(ITradeDbContextFactory tradeDbContextFactory, IBasUpdateSubscription basUpdate)
        {
            this.tradeDbContextFactory = tradeDbContextFactory;
            this.basUpdate = basUpdate;
        }

        /// <summary>
        /// The notice follows only a successful SaveChanges, so an exception skips it.
        /// </summary>
        public void Delete(int catalogId)
        {
            using (var db = tradeDbContextFactory.Create())
            {
                var entity = db.SaleDocumentCatalogs.Find(catalogId);
                db.Entry(entity).State = EntityState.Deleted;
                db.SaveChanges();
            }

            PublishBasUpdateChange(catalogId, OperationType.Delete);
        }

        public IEnumerable<CardIndexCatalog> GetAll()
        {
            using (var db = tradeDbContextFactory.Create())
            {
                // Loaded before disposal and typed as CardIndexCatalog.
                return db.SaleDocumentCatalogs.ToList<CardIndexCatalog>();
            }
        }

        /// <summary>
        /// A positive id that is found means an update. A zero id, or a positive id with no row,
        /// inserts a new row, writes its id back to catalog.Id, and publishes Append.
        /// </summary>
        public void Save(CardIndexCatalog catalog)
        {
            int key = 0;
            OperationType operation = OperationType.Append;
            using (var db = tradeDbContextFactory.Create())
            {
                SaleDocumentCatalog entity = null;
                if (catalog.Id > 0)
                {
                    entity = db.SaleDocumentCatalogs.Find(catalog.Id);
                }
                if (entity != null)
                {
                    entity.ParentId = catalog.ParentId;
                    entity.Name = catalog.Name;
                    operation = OperationType.Update;
                }
                else
                {
                    entity = new SaleDocumentCatalog { Name = catalog.Name, ParentId = catalog.ParentId };
                    db.Entry(entity).State = EntityState.Added;
                }
                db.SaveChanges();
                // Read after SaveChanges, so an inserted catalog already has its stored id.
                key = catalog.Id = entity.Id;
            }
            PublishBasUpdateChange(key, operation);
        }


        /// <summary>
        /// Used by both Save and Delete, so every notice from this repository carries the 2300 root
        /// value.
        /// </summary>
        private void PublishBasUpdateChange(int id, OperationType operation)
        {
            var updateData = new BasUpdateData();
            updateData["root"] = 2300.ToString();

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
