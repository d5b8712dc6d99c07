using System.Collections.Generic;
using PrilaDex.Common.Application;
using PrilaDex.Handel.BusinessLayer.Entities.Documents;
using DbLocks = PrilaDex.Handel.Interfaces.DTO.DbLocks;
using PrilaDex.Handel.Interfaces.DBO.Documents;
using System.Linq;
using System;
using PrilaDex.Handel.BusinessLayer.Entities;

namespace PrilaDex.Handel.Interfaces.Repositories.Orders
{
    /// <summary>
    /// Repozytorium służące do operacji na zamówieniach obcych
    /// </summary>
    public interface IForeignOrderRepository
    {
        /// <summary>
        /// Metoda zwraca <see cref="ForeignOrderDBO"/> w joinie do har_pos z <see cref="IQueryable"/>, mozna dorzucać Select oraz Where
        /// </summary>
        /// <param name="ctx"></param>
        IQueryable<ForeignOrderDBO> GetQueryable(WorkingContext ctx);

        /// <summary>
        /// Pobiera nagłówek z magazynu nagłówków
        /// </summary>
        /// <param name="inventoryDocumentId">ID dokumentu nagłówka z magazynu nagłówków</param>
        ForeignOrderDBO Get(int inventoryDocumentId);

        /// <summary>
        /// Zwraca stan dokumentu
        /// </summary>
        /// <param name="id">Id potrzebne w przypadku lock</param>
        /// <returns>Kod stanu dokumentu</returns>
        short GetOrderStateById(int id);

        /// <summary>
        /// Gets the RTF note of the foreign order with the given document id.
        /// </summary>
        RtfNote GetRtfNote(int orderDocumentId);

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

        /// <summary>
        /// The third flag has the same name as the method. Going by the matching offer and sale
        /// methods, it takes the place of setNumberInSeries.
        /// </summary>
        void SetForeignOrderDocumentIssued(int id, int userId, bool SetForeignOrderDocumentIssued);
        /// <summary>
        /// A null date leaves the reference date to the implementation.
        /// </summary>
        bool ForeignOrderUsePeriodicPrice(int idForeignOrder, DateTime? date);
        /// <summary>
        /// Returns the foreign orders tied to the given sale document, as they are used for KSeF.
        /// </summary>
        List<KsefRelatedForeginOrder> GetAllRelatedForeginOrdersForSaleDocument(int saleDocumentId);
        /// <summary>
        /// Checks whether a document in the given numbering series has an issue date later than
        /// issueDate.
        /// </summary>
        bool ExistsDocumentWithLaterIssueDate(DateTime issueDate, string documentNumerationShortcut);
        /// <summary>
        /// Gets extended data of set elements for one position of a foreign order.
        /// elementOfSetCount is passed in with the position.
        /// </summary>
        List<ExtendedDataDBO> GetForeignOrderElementOfSetExtendedData(int elementOfSetCount, int foreignOrderId, int foreignOrderPositionId);

        /// <summary>
        /// Pobiera dane składników kompletu dla danej pozycji zamówienia zakupu
        /// </summary>
        /// <param name="foreignOrderId">Id zamówienia zakupu</param>
        /// <param name="foreignOrderPositionId">Id pozycji zamówienia zakupu</param>
        /// <returns></returns>
        List<ForeignOrderSetElementsDBO> GetForeignOrderSetElementsData(int foreignOrderId, int foreignOrderPositionId);

        /// <summary>
        /// A null custom field id leaves that field out of the lookup.
        /// </summary>
        List<ForeginOrderCustomFieldsValuesDBO> GetForeginOrderDocumentCustomFieldsValues(IEnumerable<int> documentIdList, int? customField1Id, int? customField2Id);
    }
}
