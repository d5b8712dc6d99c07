// Part of the trade business layer (PrilaDex.Handel.*) that no part of the first commit holds;
// written from its callers and from the Handel DAL mappings.
using System;

namespace PrilaDex.Handel.BusinessLayer.Entities
{
    /// <summary>A payment due term of a document's KSeF additional information (HM.Ksef_AdditionalInfo_Payments_View).</summary>
    public class KsefAdditionalInfoPaymentDueEntity
    {
        public int Id { get; set; }
        public int? DocumentId { get; set; }
        public int? KsefAdditionalInfoId { get; set; }
        public DateTime? PaymentDueDate { get; set; }
        public string PaymentDueDateDescription { get; set; }
        public int? Amount { get; set; }
        public string Unit { get; set; }
    }
}
