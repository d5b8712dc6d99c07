/*
 * Carries the inputs for recalculating one document position: product, contractor, document
 * currency and rates, quantity and unit, VAT settings, the entered price and discount, and a
 * variant that selects what to recompute. Copy gives a duplicate whose scalar fields can be
 * changed without touching the original.
 */
using PrilaDex.Handel.BusinessLayer.Enums;
using PrilaDex.Handel.Interfaces.DTO.Currency;
using PrilaDex.Handel.BusinessLayer.Enums;
using System;
using System.Collections.Generic;

namespace PrilaDex.Handel.Interfaces.DTO.Pricings
{
    public class PositionRecalculationRequest
    {
        // Represents info needed to recalculate a sale position
        public int? ProductId { get; set; }

        /// <summary>
        /// Contractor from document
        /// </summary>
        public int? ContractorId { get; set; }

        /// <summary>
        /// Document currency
        /// </summary>
        public String DocumentCurrency { get; set; }

        public DateTime OperationDate { get; set; }

        public bool Gross { get; set; }
        public int? VatRateId { get; set; }
        public bool IsReverseCharge { get; set; }
        public decimal Quantity { get; set; }

        public String UnitOfMeasure { get; set; }
        public int PriceGroup { get; set; }
        public int DepartmentId { get; set; }

        public string Currency { get; set; }
        public List<CurrencyRate> CurrencyRates { get; set; }

        /// <summary>
        /// These three are nullable, so a missing value stays distinct from zero.
        /// </summary>
        public decimal? Price { get; set; }
        public decimal? PriceWithDiscount { get; set; }
        public decimal? Discount { get; set; }

        public RecalculateVariant Calculation { get; set; }
        public Handel.BusinessLayer.Enums.DocumentBaseTypeEnum DocumentBaseType { get; set; }

        public int PositionId { get; set; }

        public DateTime? IssueDate { get; set; }
        public DateTime? SaleDate { get; set; }

        public bool ZeroVatRate { get; set; }

        public bool? PriceFromPosition { get; set; }

        public  bool VatRateToComputeFromProduct { get; set; }
        public  bool AllowNegativePriceAfterDiscount { get; set; }

        /// <summary>
        /// MemberwiseClone copies each field. Strings are immutable, so sharing them does no harm,
        /// but the CurrencyRates list is shared by the original and the copy, and changes to its
        /// contents show through both.
        /// </summary>
        public PositionRecalculationRequest Copy()
        {
            return this.MemberwiseClone() as PositionRecalculationRequest;
        }
    }
}
