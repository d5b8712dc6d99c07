/*
 * Manages purchase document kinds: listing, lookup, guarded deletion, and bulk reassignment of the
 * kind set on purchase documents. One kind, whose id is held in staticKindId, is fixed: it cannot
 * be deleted and is always listed first. Changes are broadcast under the 'DK' name through
 * IBasUpdateSubscription. Both bulk methods publish a single ManyChanged notification with id 0 on
 * the WPF application dispatcher once the database work has finished.
 */
using System;
using PrilaDex.App.Interfaces.BasUpdate;
using PrilaDex.App.Interfaces.Lists;
using PrilaDex.Common.Interfaces;
using PrilaDex.Handel.BusinessLayer.Entities.Documents;
using System.Collections.Generic;
using System.Data.SqlClient;
using System.Linq;
using System.Windows;

namespace PrilaDex.Handel.Dal.Repositories
{
    public class PurchaseDocumentKindsRepository : ICardIndexKindRepository<PurchaseDocumentKind>
    {
        private readonly ITradeDbContextFactory tradeDbContextFactory;
        private readonly IBasUpdateSubscription basUpdate;
        /// <summary>
        /// Id of the kind that Delete refuses to remove and that GetAll places at the head of the
        /// list.
        /// </summary>
        static int staticKindId = 3600;

        public PurchaseDocumentKindsRepository(ITradeDbContextFactory tradeDbContextFactory, IBasUpdateSubscription basUpdate)
        {
            this.tradeDbContextFactory = tradeDbContextFactory;
            this.basUpdate = basUpdate;
        }

        #region ICardIndexKindRepository Members

        public void Delete(int id)
        {
            using (var dbContext = tradeDbContextFactory.Create())
            {
                // The guards run before anything is removed: first the fixed kind is rejected,
                // then any kind still set on a purchase document. Both cases throw and leave the
                // database unchanged.
                if (id == staticKindId)
                {
                    throw new Exception("Nie można usunąć rodzaju dokumentu.");
                }

                if (dbContext.PurchaseDocuments.Any(x => x.Kind == id))
                {
                    throw new Exception("Rodzaj dokumentu jest aktualnie używany i nie można go usunąć.");
                }

                var toDelete = dbContext.PurchaseDocumentKinds.FirstOrDefault(x => x.Id == id);
                // An id with no matching kind does nothing and publishes nothing.
                if (toDelete != null)
                {
                    dbContext.PurchaseDocumentKinds.Remove(toDelete);
                    // The entity removal is saved first; the procedure call and the log insert
                    // then run as separate commands with the same id.
                    dbContext.SaveChanges();
                    dbContext.Database.ExecuteSqlCommand("EXEC HM.stdhm_delete_dk @id = @id", new SqlParameter("@id", id));
                    dbContext.Database.ExecuteSqlCommand("INSERT HM.LOG_BASE (baseName, rec_id, operation, term) VALUES ('DK', @id, 4, @@SPID)", new SqlParameter("@id", id));
                    basUpdate.Publish("DK", Convert.ToInt32(id), PrilaDex.App.Interfaces.BasUpdate.OperationType.delete);
                }
            }
        }

        public List<PurchaseDocumentKind> GetAll()
        {
            using (var dbContext = tradeDbContextFactory.Create())
            {
                var list = dbContext.PurchaseDocumentKinds.ToList();
                // First throws when the fixed kind is missing, so GetAll requires that row to
                // exist.
                var defaultKind = list.First(x => x.Id == staticKindId);
                // The other kinds are ordered by CardName, and the fixed kind is then inserted at
                // index 0.
                var retVal = list.Where(x => x.Id != staticKindId).OrderBy(x => x.CardName).ToList();

                // przyjmujemy, że ten jest na pierwszej pozycji
                retVal.Insert(0, defaultKind);

                return retVal;
            }
        }

        public PurchaseDocumentKind GetById(int id)
        {
            using (var dbContext = tradeDbContextFactory.Create())
            {
                return dbContext.PurchaseDocumentKinds.FirstOrDefault(x => x.Id == id);
            }
        }

        public void SetKinds(ICardIndexQueryFilter query, int kindId)
        {
            using (var dbContext = tradeDbContextFactory.Create())
            {
                // The filter builds the SQL condition text, which is placed into the UPDATE
                // statement as it stands; only the kind id is passed as a parameter. An empty
                // condition skips the update, but ManyChanged is still published.
                var where = query.PrepareSqlSubquery();
                if (!string.IsNullOrEmpty(where))
                {
                    var sql = $"UPDATE [HM].[DK] SET [rodzaj] = @kindId WHERE {where}";
                    dbContext.Database.ExecuteSqlCommand(sql, new SqlParameter("@kindId", kindId));
                }
            }
            // Dispatcher.Invoke runs the publish synchronously on the UI thread, so this method
            // returns only after that call completes.
            Application.Current.Dispatcher.Invoke(() => basUpdate.Publish("DK", 0, PrilaDex.App.Interfaces.BasUpdate.OperationType.ManyChanged));
        }

        public void SetKinds(IEnumerable<int> CardItemIds, int kindId)
        {
            // Ids are processed in batches of 2048, each with its own context and SaveChanges. For
            // example, 5000 ids give batches of 2048, 2048 and 904, and the fourth, empty batch
            // ends the loop.
            while (true)
            {
                // Both batch and the remaining CardItemIds are deferred sequences. Count
                // enumerates the batch to detect the end, and Contains becomes an id list inside
                // the query.
                var batch = CardItemIds.Take(2048);
                CardItemIds = CardItemIds.Skip(2048);
                if (batch.Count() == 0)
                {
                    break;
                }
                using (var dbContext = tradeDbContextFactory.Create())
                {
                    foreach (var documentPurchase in dbContext.PurchaseDocuments.Where(x => batch.Contains(x.Id)))
                    {
                        documentPurchase.Kind = kindId;
                    }
                    dbContext.SaveChanges();
                }
            }
            // A single ManyChanged notification covers all batches, and it is sent even when no
            // ids were given.
            Application.Current.Dispatcher.Invoke(() => basUpdate.Publish("DK", 0, PrilaDex.App.Interfaces.BasUpdate.OperationType.ManyChanged));
        }

        #endregion ICardIndexKindRepository Members
    }
}
