using System;
using System.Collections.Generic;

namespace PrilaDex.Handel.Interfaces.Metadata.Repositories
{
    /// <summary>
    /// Totals and breakdowns of advance invoices against foreign orders.
    /// </summary>
    public interface IRelatedAdvanceInvoiceRepository
    {
        decimal GetAdvanceInvoicesTotal(int foreignOrderId);
        /// <summary>
        /// The amount still left to settle on the order.
        /// </summary>
        decimal GetForeignOrderAmountToSettle(int foreignOrderId);
        ForeignOrderHeaderDataDTO GetForeignOrderHeaderData(int foreignOrderId);
        decimal GetAdvanceInvoiceCorrectionsTotal(int documentId);
        /// <summary>
        /// Sums only corrections that come before currentDocumentId.
        /// </summary>
        decimal GetAdvanceInvoiceCorrectionsTotalBeforeCurrent(int documentId, int currentDocumentId);
        decimal GetAdvanceInvoiceSettlementsTotal(int documentId);
        /// <summary>
        /// Null when there is no earlier correction to take the rate from.
        /// </summary>
        decimal? GetPreviousAdvanceCorrectionExchangeRate(int originalAdvanceInvoiceId, int currentDocumentId);
        bool IsDocumentPositionHaveAdvanceInvoiceSettlements(int documentPositionId);

        /// <summary>
        /// Breaks value down over the order's advance invoices.
        /// </summary>
        IEnumerable<AdvanceInvoiceBreakdownDTO>
          AdvanceInvoiceBreakdown(int foreignOrderId, decimal value);

        /// <summary>
        /// The documentId overloads narrow the breakdown to one document.
        /// </summary>
        IEnumerable<AdvanceInvoiceBreakdownDTO>
          AdvanceInvoiceBreakdown(int foreignOrderId, int documentId, decimal value);

        /// <summary>
        /// Same as the breakdown above, split by VAT.
        /// </summary>
        IEnumerable<AdvanceInvoiceBreakdownDTO>
          AdvanceInvoiceBreakdownByVAT(int foreignOrderId, decimal value);

        IEnumerable<AdvanceInvoiceBreakdownDTO>
          AdvanceInvoiceBreakdownByVAT(int foreignOrderId, int documentId, decimal value);
    }

    /// <summary>
    /// Data Transfer Object for Advance Invoice.
    /// </summary>
    public struct AdvanceInvoiceBreakdownDTO
    {
        /// <summary>
        /// Gets or sets Foreign Order ID.
        /// </summary>
        public int ForeignOrderId;

        /// <summary>
        /// Gets or sets Foreign Order Position ID.
        /// </summary>
        public int ForeignOrderPosId;

        /// <summary>
        /// Gets or sets Corrected Document Position ID.
        /// </summary>
        public int CorrectedDocumentPosId;

        /// <summary>
        /// Gets or sets gross value.
        /// </summary>
        public decimal ValueGross;

        /// <summary>
        /// Gets or sets gross value.
        /// </summary>
        public decimal ValueGrossPLN;
    }
}
