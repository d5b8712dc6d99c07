/*
 * Carries the lookup keys for resolving a price: price type, product and its kind, contractor and
 * its kind, department, date and quantity, plus flags that narrow which prices are considered.
 */
using PrilaDex.Handel.BusinessLayer.Enums;
using System;

namespace PrilaDex.Handel.Interfaces.DTO.Pricings
{
    public class PriceCalculationParameters
    {
        public short PriceTypeId { get; set; }
        public int ProductId { get; set; }
        public int ProductKindId { get; set; }
        public int ContractorId { get; set; }
        public int ContractorKindId { get; set; }
        public int DepartmentId { get; set; }
        public bool UsePeriodPricing { get; set; }
        /// <summary>
        /// Nullable, so a call can leave the date out.
        /// </summary>
        public DateTime? Date { get; set; }
        public decimal Amount { get; set; }
        public bool IncludeProductPrice { get; set; }
        public DocumentBaseTypeEnum DocumentBaseType { get; set; }
        public int PositionId { get; set; }
        public bool ProductRegularPriceOnly { get; set; }
    }
}
