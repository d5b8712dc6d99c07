/*
 * Maintains the kinds assigned to foreign order documents. It lists them, deletes unused ones and
 * reassigns kinds to orders, either by a filter turned into SQL or by an explicit list of ids.
 * Each operation opens its own context from the factory. Changes are announced through the update
 * subscription under the "ZO" name, and bulk reassignments then ask lists to refresh on the WPF
 * dispatcher thread.
 */
using System;
using System.Collections.Generic;
using System.Data.Entity;
using System.Data.SqlClient;
using System.Linq;
using PrilaDex.App.Interfaces.BasUpdate;
using PrilaDex.App.Interfaces.Lists;
using PrilaDex.Common.Interfaces;
using PrilaDex.Handel.BusinessLayer.Entities.Documents;
using PrilaDex.Handel.Dal;
using PrilaDex.Handel.BusinessLayer.Entities;

namespace PrilaDex.Handel.Dal.Repositories
{
    public class ForeignOrderKindsRepository : ICardIndexKindRepository<ForeignOrderKind>
    {
        /// <summary>
        /// The kind with this id can never be deleted and always heads the list returned by GetAll.
        /// </summary>
        private const int staticKindId = 3700;
        private readonly ITradeDbContextFactory tradeDbContextFactory;
        private readonly IBasUpdateSubscription basUpdate;

        public ForeignOrderKindsRepository(ITradeDbContextFactory tradeDbContextFactory, IBasUpdateSubscription basUpdate)
        {
            this.tradeDbContextFactory = tradeDbContextFactory;
            this.basUpdate = basUpdate;
        }

        public void Delete(int id)
        {
            using (ITradeDbContext dbContext = tradeDbContextFactory.Create())
            {
                if (id == staticKindId)
                {
                    throw new Exception("Nie można usunąć rodzaju dokumentu.");
                }
                // Checked before the lookup, so a kind still referenced by any order document
                // raises an exception and stays in place.
                if (dbContext.OrderDocuments.Any(x => x.KindId == id))
                {
                    throw new Exception("Rodzaj dokumentu jest aktualnie używany i nie można go usunąć.");
                }
                ForeignOrderKind foreignOrderKind = dbContext.ForeignOrderKinds.FirstOrDefault(x => x.Id == id);
                // An unknown id is ignored silently, with no save and no published deletion.
                if (foreignOrderKind != null)
                {
                    dbContext.ForeignOrderKinds.Remove(foreignOrderKind);
                    dbContext.SaveChanges();
                    basUpdate.Publish("ZO", Convert.ToInt32(id), OperationType.Deleted);
                }
            }
        }

        public List<ForeignOrderKind> GetAll()
        {
            using (ITradeDbContext dbContext = tradeDbContextFactory.Create())
            {
                var tmpKinds = dbContext.ForeignOrderKinds.ToList();
                // First throws if the fixed kind row is absent, and the other kinds follow it
                // sorted by CardName.
                var defaultKind = tmpKinds.First(x => x.Id == staticKindId);
                var result = tmpKinds.Where(x => x.Id != staticKindId).OrderBy(x => x.CardName).ToList();
                result.Insert(0, defaultKind);
                return result;
            }
        }

        public ForeignOrderKind GetById(int id)
        {
            throw new NotImplementedException();
        }

        public void SetKinds(ICardIndexQueryFilter query, int kindId)
        {
            using (ITradeDbContext dbContext = tradeDbContextFactory.Create())
            {
                string sql = query.PrepareSqlSubquery(null);
                if (!string.IsNullOrEmpty(sql))
                {
                    // The filter's SQL is appended as the WHERE clause. When it is null or empty
                    // no update runs, yet the refresh below is still published.
                    string updateSql = "UPDATE [HM].[ZO] SET [rodzaj] = @kindId WHERE " + sql;
                    dbContext.Database.ExecuteSqlCommand(updateSql, new SqlParameter("@kindId", kindId));
                }
            }
            System.Windows.Application.Current.Dispatcher.Invoke(() => { basUpdate.Publish("ZO", 0, OperationType.Refresh); }); //przelistowanie listy
        }

        public void SetKinds(IEnumerable<int> CardItemIds, int kindId)
        {
            IEnumerable<int> toIgnore = CardItemIds;
            while (true)
            {
                // Take and Skip are deferred, so each pass re-enumerates the source. For example,
                // 5000 ids give batches of 2048, 2048 and 904, and then an empty batch ends the
                // loop. This keeps the id list in each query bounded to 2048 values.
                IEnumerable<int> batch = toIgnore.Take(2048);
                toIgnore = toIgnore.Skip(2048);
                if (batch.Count() == 0)
                {
                    break;
                }

                // Each batch is saved in its own context, so batches already saved stay committed
                // if a later one fails.
                using (ITradeDbContext dbContext = tradeDbContextFactory.Create())
                {
                    // Find the entities and update their KindId
                    foreach (OrderDocument ent in dbContext.OrderDocuments.Where(x => batch.Contains(x.Id)))
                    {
                        ent.KindId = kindId;
                    }
                    // Save changes to the database
                    dbContext.SaveChanges();
                }
            }
            //Update list
            System.Windows.Application.Current.Dispatcher.Invoke(() => { basUpdate.Publish("ZO", 0, OperationType.Refresh); });
        }
    }
}
