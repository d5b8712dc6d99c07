using System;
using System.Collections.Generic;
using System.Linq;
using PrilaDex.Common.Application;
using PrilaDex.Handel.Interfaces.DBO.Documents;
using PrilaDex.Handel.BusinessLayer.Entities;
using DbLocks = PrilaDex.Handel.Interfaces.DTO.DbLocks;
using PrilaDex.Handel.BusinessLayer.DTO;

namespace PrilaDex.Handel.Interfaces.Repositories.Sales
{
    /// <summary>
    /// Repository for sale documents: reads, locks, payments, corrections, advance invoices and
    /// issuing.
    /// </summary>
    public interface ISaleDocumentRepository
    {
        /// <summary>
        /// Gets the header from the header store. inventoryDocumentId is the header document id.
        /// </summary>
        SaleDocumentDBO Get(int inventoryDocumentId);
        /// <summary>
        /// Metoda zwraca <see cref="SaleDocumentDBO"/> w joinie do har_pos z <see cref="IQueryable"/>, mozna dorzucać Select oraz Where
        /// </summary>
        /// <param name="workingContext"></param>
        IQueryable<SaleDocumentDBO> GetQueryable(WorkingContext workingContext);

        /// <summary>
        /// Metoda pobierająca dokument z bazy na podstawie id
        /// </summary>
        /// <param name="id">Id dokumentu</param>
        /// <returns>Puste w przypadku nieistnienia dokumentu obiekt <see cref="SaleDocumentNew"/></returns>
        SaleDocumentNew GetSaleDocumentNewById(int id);

        /// <summary>
        /// Metoda pobierająca sumę wartości płatności dla wybranego dokumentu
        ///  info: jeśli jest to typ płatności o kodzie = 4 (zakończony) lub 0 (dodatnie płatności) lub 2 (dodatnie otwarte płatności) 
        ///      to jest sumowana wartość pola jKw inaczej liczona jest wartość jako 0
        /// </summary>
        /// <param name="saleDocumentId">dokumentu</param>
        /// <returns> Wartość płatności lub null</returns>
        decimal? GetDocumentAmountToPay(int saleDocumentId);

        /// <summary>
        ///  Metoda pobierająca dokument sprzedaży bez pozycji
        /// </summary>
        /// <param name="id">Id dokumentu</param>
        /// <returns><see cref="SaleDocumentDTO"/></returns>
        SaleDocumentDTO GetSaleDocumentWithoutPosById(int id);

        /// <summary>
        /// The parameter is named orderId but it is passed as the document id. Each returned
        /// element is an untyped object.
        /// </summary>
        List<object> GetSaleDocumentPositionClassificationsDimensionsValues(int orderId);
        List<object> GetSaleDocumentClassificationsDimensionsValues(int orderId);
        /// <summary>
        /// Lock mode defaults to exclusive. Release the lock with ReleaseSaleDocumentLocks in the
        /// same working context.
        /// </summary>
        DbLocks.IAppLock GetSaleDocumentLock(WorkingContext workingContext, int documentId, Enums.DbLocks.LockModes lockMode = Enums.DbLocks.LockModes.Exclusive);

        /// <summary>
        /// Locks the due document connected to the sale document, not the sale document itself.
        /// </summary>
        DbLocks.IAppLock GetConnectedDueDocumentLock(WorkingContext workingContext, int documentId, Enums.DbLocks.LockModes lockMode = Enums.DbLocks.LockModes.Exclusive);

        void ReleaseSaleDocumentLocks(WorkingContext workingContext, IEnumerable<DbLocks.IAppLock> appLocks);


        /// <summary>
        /// Reads the current data of the document again by id.
        /// </summary>
        SaleDocumentDBO GetSaleDocumentCurrentData(int id);

        /// <summary>
        /// Returns null when the document has no contractor.
        /// </summary>
        int? GetContractorForDocument(int id);

        /// <summary>
        /// Returns null when the document has no receiver.
        /// </summary>
        int? GetReceiverForDocument(int id);

        DateTime? GetLatestDocumentIssueDate();

        /// <summary>
        /// Unlike the other repositories, this check also takes the department in the series, and
        /// the issue date may be null.
        /// </summary>
        bool IsExistsDocumentsWithALaterIssueDate(DateTime? issueDate, string documentNumerationShortcut, int departmentInSeries);

        /// <summary>
        /// Returns the document that came before the correction within the chain of the corrected
        /// document.
        /// </summary>
        SaleDocumentDBO GetPreviousDocumentForCorrection(int correctionId, int correctedDocId);

        /// <summary>
        /// Returns a double, while GetDocumentAmountToPay returns a decimal.
        /// </summary>
        double GetDocumentPaymentsSum(int documentId);

        int GetConnectedDueDocumentId(int documentId);

        /// <summary>
        /// Looks up reservation settlements by the guid of the cart position.
        /// </summary>
        IList<DocumentReservationSettlementDBO> GetCartPositionReservations(Guid positionGuid);

        /// <summary>
        /// typKh gives the contractor type (0, the contractor of a trade document, when not given).
        /// </summary>
        GetContractorSettlementsResult GetContractorSettlements(int ContractorId, int typKh = 0);

        int GetCorrectionFromBuff(int docId);

        SaleDocumentEInvoiceInformationDBO GetSaleDocumentEInvoiceInformation(Guid guid);

        /// <summary>
        /// Checks whether the document has reservations in warehouses the user has no rights to.
        /// </summary>
        bool CheckReservationsInWarehousesToWhichTheUserHasNoRights(int docId, int currentUserId);

        /// <summary>
        /// A null forDay leaves the reference date to the implementation.
        /// </summary>
        bool SaleDocumentUsePeriodicPrice(int documentId, DateTime? forDay);
        /// <summary>
        /// Each item pairs an id with an advance payment amount.
        /// </summary>
        IList<(int forOrderPositionId, decimal valueGross)> GetAdvancePaymentAmountForSaleDocument(int documentId);
        (decimal? BfSettled, decimal? AfSettled) GetForSettlementForEditedAdvanceInvoicePosition(int documentId, int foreingOrderDocumentId);
        /// <summary>
        /// Each item is a pair of strings.
        /// </summary>
        IList<(string, string)> GetAdvanceInvoiceSettlementDocumentsForSaleDocument(int documentId);
        /// <summary>
        /// Returns the advance invoices that came before advanceInvoiceId for the same foreign
        /// order.
        /// </summary>
        IList<(string, string)> GetPreviousAdvanceInvoices(int foreignOrderId, int advanceInvoiceId);
        Guid? GetGuidEarchNumberKsefByDocumentId(int documentId);
        /// <summary>
        /// mode is passed through as a string. Returns one result row per checked document.
        /// </summary>
        IList<CorrectionDocumentValidationResultDBO> ValidateDocumentsForCorrection(IList<int> documentIds, string mode);

        /// <summary>
        /// When setNumberInSeries is false the document gets no number in its series.
        /// </summary>
        void SetSaleDocumentIssued(int id, int userId, bool setNumberInSeries);

        /// <summary>
        /// Metoda pobiera datę zapłaty dokumentu, jeśli dokument jest zapłacony
        /// </summary>
        /// <param name="saleDocumentId">Id dokumentu </param>
        /// <returns>Datę zapłaty, lub null</returns>
        DateTime? GetSaleDocumentFullPaidLatestPaymentDate(int saleDocumentId);

        /// <summary>
        /// Metoda sprawdza czy dokument jest w pełni opłacony
        /// </summary>
        /// <param name="saleDocumentId">Id dokumentu </param>
        /// <returns>True jeśli dokument jest w pełni opłacony</returns>
        bool IsSaleDocumentFullPaid(int saleDocumentId);
    }
}
