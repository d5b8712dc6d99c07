/*
 * Holds a flat row form of the advance-invoice parameters with ordinary auto-properties, one per
 * wrapped property of the same name. Dictionary-backed values become plain ints. A static list of
 * the fourteen property names, in declaration order, is exposed through Props.
 */
using System;
using PrilaDex.Common.Metadata.API.Services;

namespace PrilaDex.Handel.Interfaces.Metadata.DTO
{
    public class AdvanceInvoiceParametersBaseLight : LightDataRow
    {
        public string DocumentNumber { get; set; }
        public DateTime OperationDate { get; set; }
        public string ContractorName { get; set; }
        public string TotalAmountWithCurrency { get; set; }
        public string Currency { get; set; }
        /// <summary>
        /// This int mirrors a dictionary wrapper of int, so it holds the selected entry's value and
        /// not its text.
        /// </summary>
        public int AdvanceInvoiceDescriptionType { get; set; }
        public string DefaultDescription { get; set; }
        public int AdvanceInvoicePaymentAmount { get; set; }
        public decimal UnsettledAmount { get; set; }
        public decimal DeclaredAmount { get; set; }
        public decimal OrderValuePercent { get; set; }
        public int AdvanceInvoicePaymentBreakdown { get; set; }
        public decimal AdvanceInvoiceAmount { get; set; }
        public decimal RemainingAmount { get; set; }
        /// <summary>
        /// This array lists every property of the row once, in the order the properties are
        /// declared. A property added or renamed above needs the same change here, or the list
        /// stops matching the row.
        /// </summary>
        protected static readonly string[] LocalProps = new[]
        {
            "DocumentNumber",
            "OperationDate",
            "ContractorName",
            "TotalAmountWithCurrency",
            "Currency",
            "AdvanceInvoiceDescriptionType",
            "DefaultDescription",
            "AdvanceInvoicePaymentAmount",
            "UnsettledAmount",
            "DeclaredAmount",
            "OrderValuePercent",
            "AdvanceInvoicePaymentBreakdown",
            "AdvanceInvoiceAmount",
            "RemainingAmount"
        };
        /// <summary>
        /// Props returns the same static array on every call rather than a new copy.
        /// </summary>
        public static string[] Props { get { return LocalProps; } }
    }
}
