/*
 * Manages order-document kinds, with kind 3800 held fixed: it always leads GetAll and cannot be
 * deleted. Delete removes an unused kind through EF, then runs a stored procedure, writes a log
 * row and publishes a BasUpdate delete notice. The two SetKinds overloads reassign the kind of
 * order documents, one by a SQL filter and one by id batches. Both then publish a catch-all "ZO"
 * notice on the WPF UI thread. GetById is not supported.
 */
using PrilaDex.Common.Interfaces;
using PrilaDex.Handel.BusinessLayer.Entities.Documents;
using PrilaDex.Handel.Dal;
using PrilaDex.Handel.BusinessLayer.Entities;
using System;
using System.Collections.Generic;
using System.Data.SqlClient;
using System.Linq;

namespace PrilaDex.Handel.Dal.Repositories
{
    public class OwnOrderKindsRepository : ICardIndexKindRepository<OwnDocumentOrderKind>
    {
        private const int staticKindId = 3800;
        private readonly ITradeDbContextFactory tradeDbContextFactory;
        private readonly PrilaDex.App.Interfaces.BasUpdate.IBasUpdateSubscription basUpdate;

        public OwnOrderKindsRepository(
            ITradeDbContextFactory tradeDbContextFactory,
            PrilaDex.App.Interfaces.BasUpdate.IBasUpdateSubscription basUpdate)
        {
            this.tradeDbContextFactory = tradeDbContextFactory;
            this.basUpdate = basUpdate;
        }

        public void Delete(int id)
        {
            using (var db = tradeDbContextFactory.Create())
            {
                // The fixed kind is refused before any database query runs. Kinds still referenced
                // by order documents are refused next.
                if (id == staticKindId)
                    throw new Exception("Nie można usunąć rodzaju dokumentu.");

                if (db.OrderDocuments.Any(x => x.KindId == id))
                    throw new Exception("Rodzaj dokumentu jest aktualnie używany i nie można go usunąć.");

                var elToDelete = db.OwnDocumentOrderKinds.FirstOrDefault(x => x.Id == id);
                // An id with no matching row does nothing, with no exception and no notice.
                if (elToDelete != null)
                {
                    db.OwnDocumentOrderKinds.Remove(elToDelete);
                    db.SaveChanges();

                    // Runs only after SaveChanges has removed the EF row, followed by the log
                    // insert (operation 4, current session id) and the publish.
                    string q = @"EXEC HM.stdhm_delete_zo @id = @id";
                    db.Database.ExecuteSqlCommand(q, new SqlParameter("@id", id));

                    q = @"INSERT HM.LOG_BASE (baseName, rec_id, operation, term) VALUES ('ZO', @id, 4, @@SPID)";
                    db.Database.ExecuteSqlCommand(q, new SqlParameter("@id", id));

                    basUpdate.Publish("ZO", Convert.ToInt32(id), PrilaDex.App.Interfaces.BasUpdate.OperationType.Delete);
                }
            }
        }

        public List<OwnDocumentOrderKind> GetAll()
        {
            using (var db = tradeDbContextFactory.Create())
            {
                var kinds = db.OwnDocumentOrderKinds.AsQueryable<OwnDocumentOrderKind>().ToList<OwnDocumentOrderKind>();
                // First throws if kind 3800 is absent. The remaining kinds are ordered by
                // CardName.
                OwnDocumentOrderKind i = kinds.First(x => x.Id == staticKindId);
                var secondList = kinds.Where(x => x.Id != staticKindId).OrderBy(x => x.CardName).ToList();
                secondList.Insert(0, i);
                return secondList;
            }
        }

        public OwnDocumentOrderKind GetById(int id)
        {
            throw new NotSupportedException();
        }

        public void SetKinds(App.Interfaces.Lists.ICardIndexQueryFilter query, int kindId)
        {
            using (var db = tradeDbContextFactory.Create())
            {

                // The filter's SQL fragment is appended directly after WHERE. An empty fragment
                // skips the update, but the notice below is still published.
                string sql = query.PrepareSqlSubquery(null);
                if (!string.IsNullOrEmpty(sql))
                {
                    var q = @"UPDATE [HM].[ZO] SET [rodzaj] = @kindId WHERE " + sql;
                    db.Database.ExecuteSqlCommand(q, new SqlParameter("@kindId", kindId));
                }

            }

            // Dispatcher.Invoke blocks until Publish has run on the UI thread and needs a WPF
            // Application.Current.
            System.Windows.Application.Current.Dispatcher.Invoke(() => // make sure we're running in UI thread
            {
                basUpdate.Publish("ZO", 0, PrilaDex.App.Interfaces.BasUpdate.OperationType.Any);
            });
        }

        public void SetKinds(IEnumerable<int> CardItemIds, int kindId)
        {
            while (true)
            {
                // Batch is deferred: Count enumerates it and the Contains query enumerates it
                // again. Example: 5000 ids give batches of 2048, 2048 and 904, then a count of 0
                // ends the loop.
                IEnumerable<int> batch = CardItemIds.Take(2048);
                CardItemIds = CardItemIds.Skip(2048);
                int batchCount = batch.Count();

                if (batchCount == 0)
                    break;

                // Each batch gets its own context and SaveChanges, so earlier batches stay saved
                // if a later one fails.
                using (var db = tradeDbContextFactory.Create())
                {
                    foreach (var orderDoc in db.OrderDocuments.Where(x => batch.Contains(x.Id)))
                    {
                        orderDoc.KindId = kindId;
                    }

                    db.SaveChanges();
                }
            }

            System.Windows.Application.Current.Dispatcher.Invoke(() => // make sure we're running in UI thread
            {
                basUpdate.Publish("ZO", 0, PrilaDex.App.Interfaces.BasUpdate.OperationType.Any);
            });
        }

    }
}
