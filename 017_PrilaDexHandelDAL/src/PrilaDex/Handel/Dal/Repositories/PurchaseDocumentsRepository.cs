/*
 * Reassigns purchase documents to a catalog. One overload issues a single UPDATE on HM.DK built
 * from a query filter. The other changes PurchaseDocuments entities in batches of ids. Both finish
 * by publishing one notice for table DK on the UI dispatcher, after their contexts are disposed.
 */
using PrilaDex.App.Interfaces.BasUpdate;
using PrilaDex.App.Interfaces.Lists;
using PrilaDex.Common.Interfaces;
using PrilaDex.Handel.BusinessLayer.Entities;
using System.Collections.Generic;
using System.Data.SqlClient;
using System.Linq;
using System.Windows;

using PrilaDex.Forte.Handel.Purchase.Interfaces.DTO;

namespace PrilaDex.Handel.Dal.Repositories
{
    public class PurchaseDocumentsRepository : IRepositoryWithCatalogs<PurchaseCardIndexDTO>
    {
        private readonly ITradeDbContextFactory tradeDbContextFactory;
        private readonly IBasUpdateSubscription basUpdate;

        public PurchaseDocumentsRepository(ITradeDbContextFactory tradeDbContextFactory, IBasUpdateSubscription basUpdate)
        {
            this.tradeDbContextFactory = tradeDbContextFactory;
            this.basUpdate = basUpdate;
        }

        /// <summary>
        /// The WHERE text comes from the filter, and only the catalog id is passed as a parameter.
        /// When the text is null or empty no update runs, but the notice is still sent.
        /// </summary>
        public void SetEntitiesCatalog(ICardIndexQueryFilter query, int catalogId)
        {
            using (var db = tradeDbContextFactory.Create())
            {
                var where = query.PrepareSqlSubquery();
                if (!string.IsNullOrEmpty(where))
                {
                    var sqlQuery = $"UPDATE [HM].[DK] SET [katalog] = @catalogId WHERE {where}";
                    db.Database.ExecuteSqlCommand(sqlQuery, new SqlParameter("@catalogId", catalogId));
                }
            }
            // Invoke runs Publish on the WPF UI thread and waits for it. Record id 0 with Unknown
            // names no single document.
            Application.Current.Dispatcher.Invoke(() => { basUpdate.Publish("DK", 0, OperationType.Unknown); });
        }

        /// <summary>
        /// Splits ids into chunks of 2048, each saved with its own context. For example, 4100 ids
        /// give 2048, 2048 and 4, then an empty chunk that ends the loop. Each pass enumerates ids
        /// again through the stacked Skip calls, so a repeatable sequence is needed.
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
                    foreach (var item in db.PurchaseDocuments.Where(x => batch.Contains(x.Id)))
                    {
                        item.Catalog = catalogId;
                    }
                    // Commits this chunk alone, so a failure in a later chunk does not undo this
                    // one.
                    db.SaveChanges();
                }
            }
            Application.Current.Dispatcher.Invoke(() => { basUpdate.Publish("DK", 0, OperationType.Unknown); });
        }
    }
}
