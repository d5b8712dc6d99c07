/*
 * Manages sale document kinds and reassigns documents to a kind, with each method opening its own
 * trade database context from the factory and disposing it before returning. Deleting a kind first
 * checks two guards: the fixed kind 3300 can never be removed, and neither can a kind that any
 * sale document still uses. After a kind row is removed, or after a bulk reassignment, a change
 * notification for table DK is published through the injected subscription. GetAll always lists
 * the fixed kind first.
 */
using PrilaDex.App.Interfaces.BasUpdate;
using PrilaDex.App.Interfaces.Lists;
using PrilaDex.Common.Interfaces;
using PrilaDex.Handel.BusinessLayer.Entities.Documents;
using System;
using System.Collections.Generic;
using System.Data.Entity;
using System.Data.SqlClient;
using System.Linq;
using System.Windows;

namespace PrilaDex.Handel.Dal.Repositories
{
    public class SaleDocumentKindsRepository : ICardIndexKindRepository<SaleDocumentKind>
    {
        private readonly ITradeDbContextFactory tradeDbContextFactory;
        private readonly IBasUpdateSubscription basUpdate;

        public SaleDocumentKindsRepository(ITradeDbContextFactory tradeDbContextFactory, IBasUpdateSubscription basUpdate)
        {
            this.tradeDbContextFactory = tradeDbContextFactory;
            this.basUpdate = basUpdate;
        }

        public void Delete(int id)
        {
            using (var ctx = tradeDbContextFactory.Create())
            {
                // The fixed kind is refused before the database is queried for documents that use
                // it.
                if (id == staticKindId)
                    throw new Exception("Nie można usunąć rodzaju dokumentu.");

                if (ctx.SaleDocuments.Any(x => x.Kind == id))
                    throw new Exception("Rodzaj dokumentu jest aktualnie używany i nie można go usunąć.");

                var row = ctx.SaleDocumentKinds.FirstOrDefault(x => x.Id == id);
                // An unknown id removes nothing, saves nothing and publishes no notification.
                if (row != null)
                {
                    ctx.SaleDocumentKinds.Remove(row);
                    ctx.SaveChanges();

                    // The notification is sent only after SaveChanges, so it follows a committed
                    // delete, and its data carries the kind's update type code.
                    var data = new BasUpdateData();
                    data["typ"] = ((int)BasUpdateType.DK_SaleDocumentKind).ToString();
                    var info = new BasUpdateInfo
                    {
                        TableName = "DK",
                        RecordId = Convert.ToInt32(id),
                        Operation = OperationType.DELETE
                    };
                    basUpdate.Publish(info, data);
                }
            }
        }

        public List<SaleDocumentKind> GetAll()
        {
            using (var ctx = tradeDbContextFactory.Create())
            {
                var data = ctx.SaleDocumentKinds.ToList();

                // First throws if the fixed kind's row is absent, so GetAll relies on that row
                // existing.
                var kindNone = data.First(x => x.Id == staticKindId);

                // For kinds 3300, 12 "Zwrot" and 7 "Faktura", this yields Faktura, Zwrot, and the
                // insert below makes it 3300, Faktura, Zwrot.
                List<SaleDocumentKind> result = data.Where(x => x.Id != staticKindId).OrderBy(x => x.CardName).ToList();

                result.Insert(0, kindNone);

                return result;
            }
        }

        public SaleDocumentKind GetById(int id)
        {
            using (var ctx = tradeDbContextFactory.Create())
            {
                // Returns null when no kind has this id.
                return ctx.SaleDocumentKinds.FirstOrDefault(x => x.Id == id);
            }
        }

        public void SetKinds(ICardIndexQueryFilter query, int kindId)
        {
            using (var ctx = tradeDbContextFactory.Create())
            {
                string subQuery = query.PrepareSqlSubquery();

                // The filter's SQL is placed verbatim in the WHERE clause, and only kindId is a
                // parameter; an empty filter updates nothing, but the notification below is still
                // published.
                if (String.IsNullOrEmpty(subQuery) == false)
                {
                    string sql = $@"UPDATE [HM].[DK] SET [rodzaj] = @kindId WHERE {subQuery}";
                    ctx.Database.ExecuteSqlCommand(sql, new SqlParameter("@kindId", kindId));
                }
            }

            // BAS update
            Application.Current.Dispatcher.Invoke(new Action(() => basUpdate.Publish("DK", 0, (OperationType)(-1))));
        }

        public void SetKinds(IEnumerable<int> CardItemIds, int kindId)
        {
            var _CardItemIds = CardItemIds;
            while (true)
            {
                // Ids are processed 2048 at a time, so 5000 ids give batches of 2048, 2048 and
                // 904, and the next empty batch ends the loop.
                IEnumerable<int> batch = _CardItemIds.Take(2048);
                _CardItemIds = _CardItemIds.Skip(2048);
                if (batch.Count() == 0)
                    break;
                using (var ctx = tradeDbContextFactory.Create())
                {
                    // Ids with no matching sale document are simply skipped.
                    var recordsToUpdate = ctx.SaleDocuments.Where(x => batch.Contains(x.Id));
                    foreach (var rec in recordsToUpdate)
                    {
                        rec.Kind = kindId;
                    }
                    ctx.SaveChanges();
                }
            }
            // BAS update
            Application.Current.Dispatcher.Invoke(new Action(() => basUpdate.Publish("DK", 0, (OperationType)(-1))));
        }

        /// <summary>
        /// The kind that cannot be deleted and that GetAll puts at the head of its list.
        /// </summary>
        private static int staticKindId = 3300;
    }
}
