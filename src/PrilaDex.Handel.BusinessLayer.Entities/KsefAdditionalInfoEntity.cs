// Part of the trade business layer (PrilaDex.Handel.*) that no part of the first commit holds;
// written from its callers and from the Handel DAL mappings.
using PrilaDex.Handel.BusinessLayer.Enums;

namespace PrilaDex.Handel.BusinessLayer.Entities
{
    /// <summary>A document's KSeF additional information (HM.Ksef_AdditionalInfo).</summary>
    public class KsefAdditionalInfoEntity
    {
        public int Id { get; set; }
        public int DocumentId { get; set; }
        public string TermsOfDelivery { get; set; }
        public bool IsIntermediarySelected { get; set; }
        public KsefAdditionalSettingsDeliveryNamesEnum DeliveryNamesForKsef { get; set; }
        public string ContractualCurrency { get; set; }
        public decimal? ContractualExchangeRate { get; set; }
        public string OtherPaymentDescription { get; set; }
        public string DiscountTerms { get; set; }
        public decimal? DiscountAmount { get; set; }
    }
}
