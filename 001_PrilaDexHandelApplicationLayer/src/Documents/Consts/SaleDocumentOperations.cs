/*
 * Holds operation keys for sale documents: position and VAT updates, fiscal receipt printing, the
 * payment deadline, corrections and returns, discount reset, conversion between VAT and PAR
 * documents, advance invoice settlement and KSeF views. Each value equals its constant name
 * through nameof.
 */
namespace PrilaDex.Handel.ApplicationLayer.Documents.Consts
{
    public class SaleDocumentOperations
    {
        public const string PositionUpdate = nameof(PositionUpdate);
        public const string VatUpdate = nameof(VatUpdate);
        public const string PrintFiscalReceipt = nameof(PrintFiscalReceipt);
        public const string PaymentDeadline = nameof(PaymentDeadline);
        public const string PositionCorrection = nameof(PositionCorrection);
        /// <summary>
        /// ReturnOptions sits beside TotalReturn and PartialReturn, which are separate keys for the
        /// two kinds of return.
        /// </summary>
        public const string ReturnOptions = nameof(ReturnOptions);
        public const string TotalReturn = nameof(TotalReturn);
        public const string PartialReturn = nameof(PartialReturn);
        public const string GroupCorrection = nameof(GroupCorrection);
        public const string PositionsGroupCorrection = nameof(PositionsGroupCorrection);
        public const string ResetAssignedDiscounts = nameof(ResetAssignedDiscounts);
        public const string ChangeVatToPar = nameof(ChangeVatToPar);
        public const string ChangeParToVat = nameof(ChangeParToVat);
        public const string EvictionCommand = nameof(EvictionCommand);
        /// <summary>
        /// The four advance invoice keys are distinct strings: show the settlement, settle it in
        /// total, clear it, and settle after a sale document is created.
        /// </summary>
        public const string ShowAdvanceInvoiceSettlement = nameof(ShowAdvanceInvoiceSettlement);
        public const string AdvanceInvoiceTotalSettlement = nameof(AdvanceInvoiceTotalSettlement);
        public const string AdvanceInvoiceClearSettlement = nameof(AdvanceInvoiceClearSettlement);
        public const string AdvanceInvoiceSettlementAfterCreateSaleDocument = nameof(AdvanceInvoiceSettlementAfterCreateSaleDocument);
        public const string ShowKsefAdditionalInfo = nameof(ShowKsefAdditionalInfo);
        public const string ShowKsefRelatedParties = nameof(ShowKsefRelatedParties);
        public const string ShowKsefPreview = nameof(ShowKsefPreview);
        
    }
}
