/*
 * Carries the same 21 settlement-position fields as AdvanceInvoiceSettlementPosition, but as plain
 * auto-properties on a LightDataRow instead of wrappers. Members that are never set keep the
 * language defaults: null strings, zero numbers, false flags and DateTime.MinValue. The static
 * Props property exposes the property names as strings built with nameof.
 */
using System;
using System.Xml.Serialization;
using PrilaDex.Common.Metadata.API.Services;
using System.ComponentModel.DataAnnotations;
using System.Linq.Expressions;

namespace PrilaDex.Handel.Interfaces.Metadata.DTO
{
    public class AdvanceInvoiceSettlementPositionLight : LightDataRow
    {
        public string SalePositionData { get; set; }


        public int SaleOrdinalNumber { get; set; }


        public int SalePositionNodeId { get; set; }


        public decimal SalePositionValueGross { get; set; }


        public decimal SalePositionReleaseValueGross { get; set; }


        public string SalePositionProductShortcut { get; set; }


        public string SalePositionVatRateName { get; set; }


        public int Id { get; set; }


        public int DkzId { get; set; }


        public int ForeignOrderPositionId { get; set; }


        public string DocumentNumber { get; set; }


        /// <summary>
        /// Because DateTime is a value type, DocumentDate is DateTime.MinValue until it is
        /// assigned.
        /// </summary>
        public DateTime DocumentDate { get; set; }


        public decimal AdvanceInvoiceAmount { get; set; }


        public decimal ForSettlementAmount { get; set; }


        public decimal SettlementAmount { get; set; }


        public decimal RemainingAmount { get; set; }


        public bool IsSettled { get; set; }


        public decimal ExchangeRate { get; set; }


        public bool IsSet { get; set; }


        public bool IsElementOfSet { get; set; }


        public int ParentId { get; set; }
        /// <summary>
        /// LocalProps lists all 21 property names in declaration order, so a new property must be
        /// added here too or it will be missing from Props. Props returns this same array instance
        /// on every call, not a copy.
        /// </summary>
        protected static readonly string[] LocalProps = { nameof(SalePositionData), nameof(SaleOrdinalNumber), nameof(SalePositionNodeId), nameof(SalePositionValueGross), nameof(SalePositionReleaseValueGross), nameof(SalePositionProductShortcut), nameof(SalePositionVatRateName), nameof(Id), nameof(DkzId), nameof(ForeignOrderPositionId), nameof(DocumentNumber), nameof(DocumentDate), nameof(AdvanceInvoiceAmount), nameof(ForSettlementAmount), nameof(SettlementAmount), nameof(RemainingAmount), nameof(IsSettled), nameof(ExchangeRate), nameof(IsSet), nameof(IsElementOfSet), nameof(ParentId)}; public static string[] Props { get { return LocalProps; } }
    }
}
