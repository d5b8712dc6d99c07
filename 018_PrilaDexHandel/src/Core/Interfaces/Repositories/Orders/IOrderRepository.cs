/*
 * Declares storage and query operations for order documents: counting, loading with or without
 * positions, saving, removing, numbering, RTF notes, classification dimension values and
 * deadlines. Application locks are taken one order at a time through GetOrderLock and handed back
 * as a group to ReleaseOrderLocks, both under a WorkingContext.
 */
using System.Linq;
using PrilaDex.Common.Application;
using PrilaDex.Handel.Interfaces.DTO.DbLocks;
using PrilaDex.Handel.Interfaces.Enums.DbLocks;
using PrilaDex.Handel.BusinessLayer.Entities;
using System.Collections.Generic;
using PrilaDex.Handel.BusinessLayer.Entities.Documents;

namespace PrilaDex.Handel.Core.Interfaces.Repositories.Orders
{
    public interface IOrderRepository
    {
        int GetOrdersCount();
        void UpdateRtfNote(int documentId, string content);
        /// <summary>
        /// The number is requested for a pair of numeration shortcut and period, so both must be
        /// supplied.
        /// </summary>
        int GetNextOrderSerialNumber(string numerationShortcut, int period);
        OrderDocument GetOrderById(int id);
        /// <summary>
        /// Loads the order without its positions, a lighter alternative to GetOrderById.
        /// </summary>
        OrderDocument GetOrderWithoutPosById(int id);
        /// <summary>
        /// Returns only the state as a short, without loading the order.
        /// </summary>
        short GetOrderStateById(int id);
        void Save(OrderDocument orderDocument);
        void Remove(OrderDocument orderDocument);
        IQueryable<OrderDocument> GetQueryable(WorkingContext workingContext);
        RtfNote GetRtfNoteForDocument(int orderDocumentId);
        /// <summary>
        /// Rows come back as dynamic, so their members are not checked at compile time.
        /// </summary>
        List<dynamic> GetSalesOrderPositionClassificationsDimensionsValues(int orderId);
        List<dynamic> GetSalesOrderClassificationsDimensionsValues(int orderId);
        short GetDeadline(string docType);

        /// <summary>
        /// Zwraca blokadę na dokument zamówienia.
        /// </summary>
        /// <param name="workingContext">Kontekst pracy</param>
        /// <param name="orderId">Id zamówienia</param>
        /// <param name="lockMode">Tryb blokady</param>
        /// <returns>Blokada</returns>
        IAppLock GetOrderLock(WorkingContext workingContext, int orderId, LockModes lockMode = LockModes.Exclusive);

        /// <summary>
        /// Zwalnia blokady na dokumenty zamówień.
        /// </summary>
        /// <param name="workingContext">Kontekst pracy</param>
        /// <param name="appLocks">Blokady</param>
        void ReleaseOrderLocks(WorkingContext workingContext, IEnumerable<IAppLock> appLocks);
    }
}
