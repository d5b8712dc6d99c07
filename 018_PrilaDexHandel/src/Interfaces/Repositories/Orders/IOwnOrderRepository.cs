using System.Collections.Generic;
using PrilaDex.Common.Application;
using PrilaDex.Handel.BusinessLayer.Entities.Documents;
using DbLocks = PrilaDex.Handel.Interfaces.DTO.DbLocks;
using PrilaDex.Handel.Interfaces.DBO.Documents;
using System.Linq;

namespace PrilaDex.Handel.Interfaces.Repositories.Orders
{
    /// <summary>
    /// Repozytorium służące do operacji na zamówieniach własnych
    /// </summary>
    public interface IOwnOrderRepository
    {
        /// <summary>
        /// Metoda zwraca <see cref="OwnOrderDBO"/> w joinie do har_pos z <see cref="IQueryable"/>, mozna dorzucać Select oraz Where
        /// </summary>
        /// <param name="ctx"></param>
        IQueryable<OwnOrderDBO> GetIQueryable(WorkingContext ctx);

        /// <summary>
        /// Pobiera nagłówek z magazynu nagłówków
        /// </summary>
        /// <param name="inventoryDocumentId">ID dokumentu nagłówka z magazynu nagłówków</param>
        OwnOrderDBO Get(int inventoryDocumentId);

        /// <summary>
        /// Zwraca stan dokumentu
        /// </summary>
        /// <param name="id">Id potrzebne w przypadku lock</param>
        /// <returns>Kod stanu dokumentu</returns>
        short GetOrderStateById(int id);

        /// <summary>
        /// Gets the RTF note of the own order with the given document id.
        /// </summary>
        RtfNote GetRtfNoteForDocument(int orderDocumentId);

        /// <summary>
        /// Replaces the RTF note of the document with the given content.
        /// </summary>
        void UpdateRtfNote(int documentId, string content);

        /// <summary>
        /// Lock mode defaults to exclusive. Release the lock with ReleaseOrderLocks in the same
        /// working context.
        /// </summary>
        DbLocks.IAppLock GetOrderLock(WorkingContext workingContext, int orderId, Enums.DbLocks.LockModes lockMode = Enums.DbLocks.LockModes.Exclusive);

        /// <summary>
        /// Releases locks taken through GetOrderLock.
        /// </summary>
        void ReleaseOrderLocks(WorkingContext workingContext, IEnumerable<DbLocks.IAppLock> appLocks);
    }
}
