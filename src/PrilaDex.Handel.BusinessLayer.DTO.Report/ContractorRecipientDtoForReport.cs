// Part of the trade business layer (PrilaDex.Handel.*) that no part of the first commit holds;
// written from its callers (the document report data source).
namespace PrilaDex.Handel.BusinessLayer.DTO.Report
{
    /// <summary>The recipient of a document as a printout shows it: the contractor's data and the recipient (delivery) address.</summary>
    public class ContractorRecipientDtoForReport : ContractorDtoForReport
    {
        public string Street_RecipientAddress { get; set; }
        public string HouseNumber_RecipientAddress { get; set; }
        public string FlatNumber_RecipientAddress { get; set; }
        public string PostalCode_RecipientAddress { get; set; }
        public string City_RecipientAddress { get; set; }
        public string Country_RecipientAddress { get; set; }
    }
}
