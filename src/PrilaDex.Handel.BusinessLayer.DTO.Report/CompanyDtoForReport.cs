// Part of the trade business layer (PrilaDex.Handel.*) that no part of the first commit holds;
// written from its callers (the document report data source).
namespace PrilaDex.Handel.BusinessLayer.DTO.Report
{
    /// <summary>The issuing company as a printout shows it: name, tax number, address, default bank account and BDO number.</summary>
    public class CompanyDtoForReport
    {
        public string Name { get; set; }
        public string Nip { get; set; }
        public string Street { get; set; }
        public string HouseNo { get; set; }
        public string ApartmentNo { get; set; }
        public string PostalCode { get; set; }
        public string City { get; set; }
        public string Country { get; set; }
        public string AccountNo { get; set; }
        public string BankName { get; set; }
        public string Bdo { get; set; }
    }
}
