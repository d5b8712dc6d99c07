/*
 * Reads and writes own-order documents, their RTF notes and their application locks. Contexts from
 * the factory, or created directly, are disposed inside each call, but the contexts resolved from
 * the WorkingContext are not disposed here. The query from GetIQueryable and the locks taken in
 * GetOrderLock therefore depend on the WorkingContext's lifetime. ReleaseOrderLocks resolves the
 * LockContext the same way, so it should get the same WorkingContext that took the locks.
 */
using PrilaDex.Common.Application;
using PrilaDex.Handel.BusinessLayer.Entities.Documents;
using PrilaDex.Handel.Core.Interfaces.Repositories;
using PrilaDex.Handel.Dal.Entities;
using PrilaDex.Handel.Interfaces.DBO.Documents;
using PrilaDex.Handel.Interfaces.DTO.DbLocks;
using PrilaDex.Handel.Interfaces.Enums;
using PrilaDex.Handel.Interfaces.Enums.DbLocks;
using PrilaDex.Handel.Interfaces.Repositories.Orders;
using System.Collections.Generic;
using System.Data.Entity;
using System.Data.SqlClient;
using System.Linq;

namespace PrilaDex.Handel.Dal.Repositories
{
    public class OwnOrderRepository : IOwnOrderRepository
    {
        private readonly ITradeDbContextFactory tradeDbContextFactory;

        public OwnOrderRepository(ITradeDbContextFactory tradeDbContextFactory)
        {
            this.tradeDbContextFactory = tradeDbContextFactory;
        }

        public OwnOrderDBO Get(int inventoryDocumentId)
        {
            using (var context = tradeDbContextFactory.Create())
            {
                var doc = context.Set<OwnOrderDBO>()
                    .Include(d => d.ContractorAddress)
                    .Include(d => d.Contractor)
                    .Include(d => d.ReceiverAddress)
                    .Where(d => d.Id == inventoryDocumentId).FirstOrDefault();

                // The list itself is not used. Loading the positions into the same context lets
                // Entity Framework link them to the document's Positions collection.
                var lines = context.Set<ForeignOrderPositionDBO>()
                    .Include(pos => pos.Product)
                    .Where(pos => pos.DocumentId == doc.Id).ToList();
                // Marks Positions as loaded so that touching it after the context is disposed does
                // not try to load it again.
                context.Entry(doc).Collection(d => d.Positions).IsLoaded = true;

                return doc;
            }
        }

        public IQueryable<OwnOrderDBO> GetIQueryable(WorkingContext ctx)
        {
            // Returns the TradeDbContext the WorkingContext already holds, creating one only on
            // first use; it is not disposed here.
            var context = ctx.Resolve<PrilaDex.Handel.Dal.TradeDbContext>(() => new PrilaDex.Handel.Dal.TradeDbContext());

            return context.Set<OwnOrderDBO>().AsNoTracking();
        }

        public RtfNote GetRtfNoteForDocument(int orderDocumentId)
        {
            using (var context = new TradeDbContext())
            {
                // Returns null when the order has no note.
                var note = context.RtfNotes.FirstOrDefault(n => n.ElementId == orderDocumentId && n.TableId == (int)Tables.ZO);
                return note;
            }
        }

        /// <summary>
        /// Returns null when CreateAppLock refuses the lock, so callers must check before using the
        /// result. The lock mode defaults to Exclusive.
        /// </summary>
        public IAppLock GetOrderLock(WorkingContext workingContext, int orderId, LockModes lockMode = LockModes.Exclusive)
        {
            var lockContext = workingContext.Resolve<LockContext>(() => new LockContext());
            if (lockContext.CreateAppLock(
                Tables.ZO,
                orderId,
                lockMode))
            {
                return new OrderLock(orderId, 1, lockMode);
            }

            return null;
        }

        public short GetOrderStateById(int id)
        {
            // Returned unchanged when the query finds no row.
            short state = 4;
            using (var context = tradeDbContextFactory.Create())
            {
                var states = context.Database.SqlQuery<short>("select top 1 status from hm.tr where owner_id= @p0 and owner_base=45 and typ=0", new SqlParameter("p0", id)).ToList();
                if(states.Count > 0)
                {
                    state = states[0];
                }
            }
            return state;
        }

        public void ReleaseOrderLocks(WorkingContext workingContext, IEnumerable<IAppLock> appLocks)
        {            
            var lockContext = workingContext.Resolve<LockContext>(() => new LockContext());

            foreach (var appLock in appLocks)
            {
                // Locks of any other IAppLock type are skipped and stay held.
                if (appLock is OrderLock)
                {
                    lockContext.ReleaseAppLock(appLock.ResourceType, appLock.ResourceId, appLock.LockMode);
                }              
            }
        }

        /// <summary>
        /// Updates the order's note if one exists, otherwise inserts one. SingleOrDefault throws if
        /// more than one note matches.
        /// </summary>
        public void UpdateRtfNote(int documentId, string content)
        {
            using (var context = tradeDbContextFactory.Create())
            {
                var note = context.RtfNotes.SingleOrDefault(x => x.ElementId == documentId && x.TableId == (int)Tables.ZO);
                if (note != null)
                {
                    note.Text = content;
                    context.SaveChanges();
                }
                else
                {
                    var newNote = new RtfNote()
                    {
                        ElementId = documentId,
                        TableId = (int)Tables.ZO,
                        Text = content
                    };

                    context.RtfNotes.Add(newNote);
                    context.SaveChanges();
                }
            }
        }
    }
}
