namespace PrilaDex.FK.Api.BusinessLayer.DTO
{
    /// <summary>VAT register service and exchange-rate data of a document.</summary>
    public class VatRegisterServiceAndExchangeRateDTO
    {
        public short YearId { get; set; }
        public int DocumentId { get; set; }
    }
}
