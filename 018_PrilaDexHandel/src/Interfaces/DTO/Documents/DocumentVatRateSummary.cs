namespace PrilaDex.Handel.Interfaces.DTO.Documents
{
    /// <summary>
    /// Klasa służąca do opisu stawki VAT dokumentu
    /// </summary>
    public class DocumentVatRateSummary
    {
        /// <summary>
        /// Identyfikator stawki podatku
        /// </summary>
        public int Id { get; set; }

        /// <summary>
        /// Skrót stawki
        /// </summary>
        public string Code { get; set; }
        
        /// <summary>
        /// Wartość netto zastosowana w dokumencie
        /// </summary>
        public decimal Value { get; set; }
        
        /// <summary>
        /// Wartość netto zastosowana w dokumencie w walucie polskiej
        /// </summary>
        public decimal ValuePLN { get; set; }

        /// <summary>
        /// Wartość podatku zastosowana w dokumencie
        /// </summary>
        public decimal ValueVat { get; set; }

        /// <summary>
        /// Wartość podatku zastosowana w dokumencie w walucie polskiej
        /// </summary>
        public decimal ValueVatPLN { get; set; }

        /// <summary>
        /// Wartość brutto zastosowana w dokumencie
        /// </summary>
        public decimal ValueGross { get; set; }

        /// <summary>
        /// Wartość brutto zastosowana w dokumencie w walucie polskiej
        /// </summary>
        public decimal ValueGrossPLN { get; set; }
    }
}
