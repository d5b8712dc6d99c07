// Part of the trade business layer (PrilaDex.Handel.*) that no part of the first commit holds;
// written from its callers (the document report data source).
namespace PrilaDex.Handel.BusinessLayer.DTO.Report
{
    /// <summary>The buyer of a document as a printout shows it (mapped from the contractor or from the document's address).</summary>
    public class ContractorDtoForReport
    {
        public string Name { get; set; }
        public string NIP { get; set; }
        public string Street { get; set; }
        public string HouseNumber { get; set; }
        public string FlatNumber { get; set; }
        public string PostalCode { get; set; }
        public string City { get; set; }
        public string Note { get; set; }
    }
}
