/*
 * Reads and changes product kind records, opening a short-lived database context from the factory
 * for most calls. Listing puts the kind with the fixed id first and sorts the rest by card name.
 * Deleting refuses that fixed kind and any kind a product still references, then removes the row,
 * runs a stored procedure, writes a log row and publishes a delete notice through the dispatcher.
 * Products can be moved to another kind either by one SQL UPDATE built from a filter's subquery or
 * by loading products in batches of ids, and both ways then publish a replace notice.
 */
using PrilaDex.App.Interfaces.BasUpdate;
using PrilaDex.App.Interfaces.Lists;
using PrilaDex.Common.Application;
using PrilaDex.Common.Interfaces;
using PrilaDex.Handel.Core.Interfaces.Repositories.Products;
using PrilaDex.Handel.Dal;
using PrilaDex.Handel.BusinessLayer.Entities;
using PrilaDex.Handel.BusinessLayer.Entities.Products;
using PrilaDex.Handel.BusinessLayer.Interfaces.Navigators;
using System;
using System.Collections.Generic;
using System.Data.Entity;
using System.Data.SqlClient;
using System.Linq;
namespace PrilaDex.Handel.Dal.Repositories
{
    public class ProductKindsRepository : IProductKindsRepository, IProductKindsNavigator, ICardIndexKindRepository<ProductKind>
    {
        private ITradeDbContextFactory tradeDbContextFactory;
        private IDispatcherWrapper dispatcherWrapper;
        /// <summary>
        /// GetAll always lists this kind first and Delete refuses to remove it. The field is
        /// static, so every instance shares it.
        /// </summary>
        private static int staticKindId = 3200;
        private readonly IBasUpdateSubscription basUpdate;

        public ProductKindsRepository(IBasUpdateSubscription basUpdate, ITradeDbContextFactory tradeDbContextFactory,
            IDispatcherWrapper dispatcherWrapper)
        {
            this.basUpdate = basUpdate;
            this.tradeDbContextFactory = tradeDbContextFactory;
            this.dispatcherWrapper = dispatcherWrapper;
        }

        public List<ProductKind> GetAll()
        {
            using (ITradeDbContext dbContext = tradeDbContextFactory.Create())
            {
                List<ProductKind> allColors = dbContext.ProductKinds.ToList();
                // First throws if no kind has this id, so GetAll depends on that row existing.
                ProductKind staticColor = allColors.First(x => x.Id == staticKindId);
                List<ProductKind> otherColors = allColors
                    .Where(x => x.Id != staticKindId)
                    .OrderBy(x => x.CardName)
                    .ToList();
                // Example: kinds 3200 "Z", 5 "B" and 7 "A" come back in the order 3200, 7, 5.
                otherColors.Insert(0, staticColor);
                return otherColors;
            }
        }


        public ProductKind GetById(int id)
        {
            using (ITradeDbContext dbContext = tradeDbContextFactory.Create())
            {
                return dbContext.ProductKinds.FirstOrDefault(pk => pk.Id == id);
            }
        }

        public void Delete(int id)
        {
            using (ITradeDbContext dbContext = tradeDbContextFactory.Create())
            {
                // The fixed kind is rejected before any query runs, even when no product uses it.
                if (id == staticKindId)
                {
                    throw new Exception("Nie można usunąć rodzaju towaru.");
                }
                bool isUsed = dbContext.Products.Any(x => x.KindId == id);
                if (isUsed)
                {
                    throw new Exception("Rodzaj towaru jest aktualnie używany i nie można go usunąć.");
                }
                var kind = dbContext.ProductKinds.First(pk => pk.Id == id);
                if (kind != null)
                {
                    dbContext.ProductKinds.Remove(kind);
                    dbContext.SaveChanges();
                    // These two commands run after SaveChanges has already removed the row, each
                    // as a separate statement.
                    dbContext.Database.ExecuteSqlCommand("EXEC HM.stdhm_delete_tw @id = @id", new SqlParameter("@id", id));
                    dbContext.Database.ExecuteSqlCommand("INSERT HM.LOG_BASE (baseName, rec_id, operation, term) VALUES ('TW', "
                        + "@id, 4, @@SPID)", new SqlParameter("@id", id));
                    dispatcherWrapper.Invoke(() => basUpdate.Publish("TW", Convert.ToInt32(id), OperationType.Delete));
                }
            }
        }

        public IQueryable<ProductKind> GetIQueryable(WorkingContext wc)
        {
            // The context is resolved from wc instead of a using block, because the returned query
            // runs later and needs the context to stay open.
            ITradeDbContext dbContext = wc.Resolve(() => tradeDbContextFactory.Create());
            // Entities from this query are not tracked, so edits to them are not saved through
            // this context.
            return dbContext.ProductKinds.AsNoTracking();
        }

        public void SetKinds(ICardIndexQueryFilter query, int kindId)
        {
            using (ITradeDbContext dbContext = tradeDbContextFactory.Create())
            {
                // When the filter gives a null or empty WHERE fragment, no UPDATE runs, but the
                // replace notice below is still published.
                string subquery = query.PrepareSqlSubquery(null);
                if (!string.IsNullOrEmpty(subquery))
                {
                    string cmd =
                        "UPDATE [HM].[TW] " +
                        "SET [rodzaj] = @kindId " +
                        "WHERE " + subquery;
                    dbContext.Database.ExecuteSqlCommand(cmd, new SqlParameter("@kindId", kindId));
                }
            }
            // Id 0 with Replace signals a bulk change rather than a single record.
            dispatcherWrapper.Invoke(() => basUpdate.Publish("TW", 0, OperationType.Replace));
        }

        public void SetKinds(IEnumerable<int> CardItemIds, int kindId)
        {
            IEnumerable<int> pending = CardItemIds;
            while (true)
            {
                // Example: 5000 ids give batches of 2048, 2048 and 904, and the next empty batch
                // ends the loop.
                IEnumerable<int> batch = pending.Take(2048);
                pending = pending.Skip(2048);
                if (batch.Count() == 0)
                {
                    break;
                }
                // Each batch gets a fresh context, so tracked products do not pile up across
                // batches.
                using (ITradeDbContext dbContext = tradeDbContextFactory.Create())
                {
                    // Contains becomes an SQL IN list, and capping batches at 2048 keeps it under
                    // SQL Server's limit of 2100 parameters.
                    foreach (Product p in dbContext.Products.Where(x => batch.Contains(x.Id)))
                    {
                        p.KindId = kindId;
                    }
                    dbContext.SaveChanges();
                }
            }
            // The notice is published once after all batches, even when no ids were given.
            dispatcherWrapper.Invoke(() => basUpdate.Publish("TW", 0, OperationType.Replace));
        }
    }
}
