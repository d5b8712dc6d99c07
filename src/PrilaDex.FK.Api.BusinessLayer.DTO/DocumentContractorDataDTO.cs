namespace PrilaDex.FK.Api.BusinessLayer.DTO
{
    /// <summary>Contractor data stored with a document (a copy of a one-time contractor's name and address).</summary>
    public class DocumentContractorDataDTO
    {
        public int Id { get; set; }
        public int? ContractorId { get; set; }
        public short BaseCode { get; set; }
        public string Name { get; set; }
        public string Nip { get; set; }
        public string CoutryCode { get; set; }
        public string Place { get; set; }
        public string Street { get; set; }
        public string HouseNo { get; set; }
        public string ApartamenNo { get; set; }
        public string PostCode { get; set; }
    }
}
