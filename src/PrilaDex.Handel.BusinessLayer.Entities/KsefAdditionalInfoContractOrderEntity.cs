// Part of the trade business layer (PrilaDex.Handel.*) that no part of the first commit holds;
// written from its callers and from the Handel DAL mappings.
using System;

namespace PrilaDex.Handel.BusinessLayer.Entities
{
    /// <summary>A contract (type 0) or order (type 1) of a document's KSeF additional information
    /// (HM.Ksef_AdditionalInfo_ContractsOrders_View).</summary>
    public class KsefAdditionalInfoContractOrderEntity
    {
        public int Id { get; set; }
        public int ContractOrderType { get; set; }
        public int? KsefAdditionalInfoId { get; set; }
        public string ReferenceNumber { get; set; }
        public DateTime? ReferenceDate { get; set; }
    }
}
