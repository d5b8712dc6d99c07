// Part of the trade document services (PrilaDex.Handel.Interfaces.Services.Documents) that no part of the first commit holds;
// written from its callers (ISalePositionCalculationService.EfficientCalculation and the services
// that build the request).
using PrilaDex.Handel.BusinessLayer.Enums;
using PrilaDex.Handel.Interfaces.Metadata.DTO;

namespace PrilaDex.Handel.Interfaces.Services.Documents
{
    /// <summary>
    /// Arguments of one recalculation of a sale line: the document, the line (wrapper and/or light
    /// row, or its node id), what changed and what is to be recalculated.
    /// </summary>
    public class EfficientCalculationRequest
    {
        public SaleBaseDocument Document { get; set; }
        public SaleBasePosition Position { get; set; }
        public SaleBasePositionLight PositionLight { get; set; }
        public int NodeId { get; set; }
        public RecalculateVariant Calculation { get; set; }
        public string FieldPath { get; set; }
        public bool Prices { get; set; }
        public bool Discount { get; set; }
        public decimal? NewDiscount { get; set; }
        public bool Multilink { get; set; }
        /// <summary>Set by a group operation, which sums VAT and settles advances once itself.</summary>
        public bool GroupOperation { get; set; }
        public bool GroupCorrection { get; set; }
        public bool DoNotRecalculateVat { get; set; }
        public bool ReloadVatRateFromProduct { get; set; }
        public bool? PriceFromPosition { get; set; }
        public bool RecalculatePriceAfterExchangeRateChanged { get; set; }
        public PrilaDex.Handel.Interfaces.DTO.Currency.CurrencyRate OldExchangeRate { get; set; }
    }
}
