namespace PrilaDex.FK.Api.BusinessLayer.DTO
{
    /// <summary>VAT register service and exchange-rate data of a document.</summary>
    public class VatRegisterServiceAndExchangeRateDTO
    {
        /// <summary>The row it was read from (a copy keeps its data).</summary>
        public int Id { get; set; }
        public short YearId { get; set; }
        public int DocumentId { get; set; }
    }
}
