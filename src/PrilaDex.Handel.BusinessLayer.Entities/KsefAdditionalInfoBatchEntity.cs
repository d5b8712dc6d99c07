// Part of the trade business layer (PrilaDex.Handel.*) that no part of the first commit holds;
// written from its callers and from the Handel DAL mappings.
namespace PrilaDex.Handel.BusinessLayer.Entities
{
    /// <summary>A product batch number of a document's KSeF additional information (HM.Ksef_AdditionalInfo_Batches).</summary>
    public class KsefAdditionalInfoBatchEntity
    {
        public int Id { get; set; }
        public int? KsefAdditionalInfoId { get; set; }
        public string ProductBatchNumber { get; set; }
    }
}
