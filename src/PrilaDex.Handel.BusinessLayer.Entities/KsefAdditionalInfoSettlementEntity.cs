// Part of the trade business layer (PrilaDex.Handel.*) that no part of the first commit holds;
// written from its callers and from the Handel DAL mappings.
namespace PrilaDex.Handel.BusinessLayer.Entities
{
    /// <summary>A charge (SettlementType false) or deduction (true) of a document's KSeF additional information
    /// (HM.Ksef_AdditionalInfo_Settlements).</summary>
    public class KsefAdditionalInfoSettlementEntity
    {
        public int Id { get; set; }
        public bool SettlementType { get; set; }
        public int? KsefAdditionalInfoId { get; set; }
        public decimal Amount { get; set; }
        public string Reason { get; set; }
    }
}
