namespace PrilaDex.FK.Api.BusinessLayer.DTO
{
    /// <summary>A VAT register entry of a document; a breakdown entry points at its parent entry.</summary>
    public class VatRegisterDTO
    {
        public int Id { get; set; }
        public short DocumentYearId { get; set; }
        public int DocumentId { get; set; }
        public int? ContractorId { get; set; }
        public int? ContractorDataId { get; set; }
        public int? VatRegisterBreakdownParentId { get; set; }
    }
}
