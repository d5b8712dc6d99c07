/*
 * Declares settlement of advance invoices on a sale document. The SaleDocument is converted to an
 * AdvanceInvoiceSettlement for editing. That settlement is settled in total or cleared, then
 * written back to the document with ImportFromAdvanceInvoiceSettlement.
 */
namespace PrilaDex.Handel.Interfaces.Services.Documents
{
    using PrilaDex.Common.Metadata.API.DTO;
    using PrilaDex.Handel.Interfaces.Metadata.DTO;

    public interface IAdvanceInvoiceSettlementService
    {
        /// <summary>
        /// readOnly selects whether the window is opened for viewing only.
        /// </summary>
        OperationResult ShowWindow(ExecuteOperationArgs operationArgs, SaleDocument doc, bool readOnly);

        bool CanCalculateAdvanceInvoiceSettlements(SaleDocument doc);

        OperationResult NewDocumentTotalSettlement(ExecuteOperationArgs operationArgs, SaleDocument doc);

        /// <summary>
        /// Calculate settlement (total)
        /// </summary>
        void TotalSettlement(AdvanceInvoiceSettlement doc);

        void ClearSettlement(AdvanceInvoiceSettlement doc);

        /// <summary>
        /// Returns the document's sale value as a decimal.
        /// </summary>
        decimal GetDocSaleValue(SaleDocument doc);

        AdvanceInvoiceSettlement ConvertToAdvanceInvoiceSettlement(SaleDocument doc);

        void ImportFromAdvanceInvoiceSettlement(SaleDocument doc, AdvanceInvoiceSettlement editorDoc);
    }
}
