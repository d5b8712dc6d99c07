/*
 * Keeps the rows of ProductCatalogs through two interfaces that share the same save and delete
 * logic. Save and Delete change the row in a short-lived context, run the hm.DirectoriesInsert or
 * hm.DirectoriesDelete procedure with the catalog id after SaveChanges, and then publish through
 * the private Publish helper with root 2200. GetAll has two forms, one returning the concrete
 * entities and the other returning them as CardIndexCatalog. GetQueryable is different: it returns
 * an untracked query whose context comes from the caller's WorkingContext rather than from the
 * factory.
 */
using PrilaDex.App.Interfaces.BasUpdate;
using PrilaDex.Common.Application;
using PrilaDex.Common.Interfaces;
using PrilaDex.Common.Interfaces.Entities;
using PrilaDex.Handel.BusinessLayer.Entities.Documents;
using System.Collections.Generic;
using System.Data.Entity;
using System.Data.SqlClient;
using System.Linq;

using PrilaDex.Handel.Core.Interfaces.Repositories.Products;
using PrilaDex.Forte.Handel.Products.Interfaces.DTO;
using PrilaDex.Handel.BusinessLayer.Entities;

namespace PrilaDex.Handel.Dal.Repositories
{
    public class ProductCatalogsRepository
        : ICardIndexCatalogRepository<ProductCardIndexDTO>,
        IProductCatalogsRepository
    {
        private readonly IBasUpdateSubscription basUpdate;
        private readonly ITradeDbContextFactory tradeDbContextFactory;

        public ProductCatalogsRepository(IBasUpdateSubscription basUpdate, ITradeDbContextFactory tradeDbContextFactory)
        {
            this.basUpdate = basUpdate;
            this.tradeDbContextFactory = tradeDbContextFactory;
        }

        /// <summary>
        /// The list is loaded inside the using block so it outlives the context.
        /// </summary>
        public List<PrilaDex.Handel.BusinessLayer.Entities.ProductCatalog> GetAll()
        {
            using (var db = tradeDbContextFactory.Create())
            {
                return db.ProductCatalogs.ToList().ToList();
            }
        }

        /// <summary>
        /// The cast picks the CardIndexCatalog overload, so both Save entry points run the same
        /// code.
        /// </summary>
        public void Save(PrilaDex.Handel.BusinessLayer.Entities.ProductCatalog catalog)
        {
            Save(catalog as CardIndexCatalog);
        }

        private void Publish(int id, OperationType operation)
        {
            // Marked as a local change with Id and TerminalId set to 0, for table XT and the given
            // record.
            var info = new BasUpdateInfoEx(new BasUpdateInfo { Id = 0, TableName = "XT", RecordId = id, Operation = operation, TerminalId = 0, isLocalChange = true });
            info["root"] = "2200";
            basUpdate.Publish(info);
        }

        /// <summary>
        /// A positive id that is found leads to an update. Otherwise a new row is added, its id is
        /// written back to catalog.Id, and it is published as Append.
        /// </summary>
        public void Save(CardIndexCatalog catalog)
        {
            int key = 0;
            OperationType operation = OperationType.Append;
            using (var db = tradeDbContextFactory.Create())
            {
                PrilaDex.Handel.BusinessLayer.Entities.ProductCatalog entity = null;
                if (catalog.Id > 0)
                {
                    entity = db.ProductCatalogs.Find(catalog.Id);
                }
                if (entity != null)
                {
                    entity.ParentId = catalog.ParentId;
                    entity.Name = catalog.Name;
                    operation = OperationType.Update;
                }
                else
                {
                    entity = new PrilaDex.Handel.BusinessLayer.Entities.ProductCatalog
                    {
                        Name = catalog.Name,
                        ParentId = catalog.ParentId
                    };
                    db.Entry(entity).State = EntityState.Added;
                }

                db.SaveChanges();
                // Runs after SaveChanges so the id is set, and it runs on both the update and the
                // insert path.
                db.Database.ExecuteSqlCommand("exec hm.DirectoriesInsert @id", new SqlParameter("@id", entity.Id));

                // For example, a new catalog passed with Id 0 leaves here carrying its stored id,
                // and that id goes to Publish.
                key = catalog.Id = entity.Id;
            }

            Publish(key, operation);
        }

        /// <summary>
        /// Publish runs only after the delete and the procedure both succeed.
        /// </summary>
        public void Delete(int id)
        {
            using (var db = tradeDbContextFactory.Create())
            {
                var entity = db.ProductCatalogs.Find(id);
                db.Entry(entity).State = EntityState.Deleted;
                db.SaveChanges();
                db.Database.ExecuteSqlCommand("exec hm.DirectoriesDelete @id", new SqlParameter("@id", entity.Id));
            }

            Publish(id, OperationType.Delete);
        }

        /// <summary>
        /// The context is obtained through ctx with a delegate that can create one, and it is not
        /// disposed here. AsNoTracking means entities read through this query are not tracked by
        /// that context.
        /// </summary>
        public System.Linq.IQueryable<PrilaDex.Handel.BusinessLayer.Entities.ProductCatalog> GetQueryable(WorkingContext ctx)
        {
            return ctx.Resolve<TradeDbContext>(() => new TradeDbContext()).ProductCatalogs.AsNoTracking();
        }

        /// <summary>
        /// Explicit implementation for the card index interface, returning the same rows typed as
        /// CardIndexCatalog.
        /// </summary>
        IEnumerable<CardIndexCatalog> ICardIndexCatalogRepository<Forte.Handel.Products.Interfaces.DTO.ProductCardIndexDTO>.GetAll()
        {
            using (var db = tradeDbContextFactory.Create())
            {
                return db.ProductCatalogs.ToList<CardIndexCatalog>();
            }
        }
    }
}
