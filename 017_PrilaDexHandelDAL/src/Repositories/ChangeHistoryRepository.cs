/*
 * Reads and writes change history records and their details, each method using its own short-lived
 * context. A history belongs to one entity, named by the pair DataName and EntityId. Ascending Id
 * order serves as the sequence for moving to the previous or next record.
 */
using PrilaDex.Handel.BusinessLayer.Entities.History;
using PrilaDex.Handel.Interfaces.Repositories;
using System.Collections.Generic;
using System.Linq;

namespace PrilaDex.Handel.Dal.Repositories
{
    public class ChangeHistoryRepository : IChangeHistoryRepository
    {
        private readonly ITradeDbContextFactory _tradeDbContextFactory;

        public ChangeHistoryRepository(ITradeDbContextFactory tradeDbContextFactory)
        {
            _tradeDbContextFactory = tradeDbContextFactory;
        }

        public ChangeHistory GetById(int historyId)
        {
            using (var ctx = _tradeDbContextFactory.Create())
            {
                // Returns null when no record has that id.
                return ctx.ChangeHistories.Where(x => x.Id == historyId).FirstOrDefault();
            }
        }

        public IList<ChangeHistory> GetByEntityId(int entityId, string dataName)
        {
            using (var ctx = _tradeDbContextFactory.Create())
            {
                // ToList materializes the results before the context is disposed. The records come
                // back in the order the database returns them.
                return ctx.ChangeHistories.Where(x => x.DataName == dataName && x.EntityId == entityId).ToList();
            }
        }

        public ChangeHistory GetPrevious(int historyId, int entityId, string dataName)
        {
            using (var ctx = _tradeDbContextFactory.Create())
            {
                // Picks the highest Id below historyId. For example, ids 3, 5 and 9 with historyId
                // 9 give 5, and historyId 3 gives null.
                return ctx.ChangeHistories.OrderByDescending(x => x.Id).Where(x => x.DataName == dataName && x.EntityId == entityId && x.Id < historyId).FirstOrDefault();
            }
        }

        public ChangeHistory GetNext(int historyId, int entityId, string dataName)
        {
            using (var ctx = _tradeDbContextFactory.Create())
            {
                // Picks the lowest Id above historyId for the same entity, or null at the end of
                // the history.
                return ctx.ChangeHistories.OrderBy(x => x.Id).Where(x => x.DataName == dataName && x.EntityId == entityId && x.Id > historyId).FirstOrDefault();
            }
        }

        public IList<ChangeHistoryDetail> GetHistoryDetails(int historyId, short? detailType = null)
        {
            using (var ctx = _tradeDbContextFactory.Create())
            {
                // A null detailType returns every detail of the record. Otherwise the detail type,
                // cast to short, must equal it.
                return ctx.ChangeHistoryDetails.Where(x => x.ChangeHistoryId == historyId && (detailType == null || (short)x.DetailType == detailType)).ToList();
            }
        }

        public void AddHistory(ChangeHistory changeHistory)
        {
            using (var ctx = _tradeDbContextFactory.Create())
            {
                ctx.ChangeHistories.Add(changeHistory);

                // The details are added explicitly, and one SaveChanges call writes the header and
                // its details together.
                foreach (var detail in changeHistory.Details)
                {
                    ctx.ChangeHistoryDetails.Add(detail);
                }

                ctx.SaveChanges();
            }
        }
    }
}
