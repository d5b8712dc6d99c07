/*
 * Flat counterpart of the wrapper-based settlement DTO, using the same property names but plain
 * auto-properties. Positions are held as a list of light position rows.
 */
using System;
using System.Collections.Generic;
using PrilaDex.Common.Metadata.API.Services;

namespace PrilaDex.Handel.Interfaces.Metadata.DTO
{
    public class AdvanceInvoiceSettlementLight : LightDataRow
    {
        /// <summary>
        /// Lists ten names, covering every property except AdvancePositions.
        /// </summary>
        protected static readonly string[] LocalProps = { "Id", "DocumentNumber", "DocumentDate", "ContractorName", "ValueGross", "TotalAmountWithCurrency", "Currency", "ShowSettledPositions", "RemainingAmount", "SettlementAmount" };

        public int Id { get; set; }

        public string DocumentNumber { get; set; }

        public DateTime DocumentDate { get; set; }

        public string ContractorName { get; set; }

        public decimal ValueGross { get; set; }

        public string TotalAmountWithCurrency { get; set; }

        public string Currency { get; set; }

        public List<AdvanceInvoiceSettlementPositionLight> AdvancePositions { get; set; }

        public bool ShowSettledPositions { get; set; }

        public decimal RemainingAmount { get; set; }

        public decimal SettlementAmount { get; set; }

        /// <summary>
        /// Returns the shared static array itself rather than a copy, so all callers see one
        /// instance.
        /// </summary>
        public static string[] Props => LocalProps;
    }
}
