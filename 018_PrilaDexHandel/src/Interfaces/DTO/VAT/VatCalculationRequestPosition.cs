namespace PrilaDex.Handel.Interfaces.DTO.VAT
{
    /// <summary>
    /// One position sent for VAT calculation; Value repeats ValueGross or ValueNet, depending on
    /// IsGross.
    /// </summary>
    public class VatCalculationRequestPosition
    {
        public int NodeId { get; set; }
        /// <summary>
        /// Parent node id, used with IsElementOfSet for set elements.
        /// </summary>
        public int ParentId { get; set; }

        /// <summary>
        /// Okresla wartosc pozycji wyswietlana na dokumencie (w brutto lub netto)
        /// </summary>
        public decimal Value { get; set; }

        /// <summary>
        /// Wartosc netto dla pozycji
        /// </summary>
        public decimal ValueNet { get; set; }

        /// <summary>
        /// Wartosc gross dla pozycji
        /// </summary>
        public decimal ValueGross { get; set; }

        /// <summary>
        /// Wartosc vat w PLN dla pozycji
        /// </summary>
        public decimal ValueVatPLN { get; set; }

        public int VatRateId { get; set; }

        public bool IsNewCorrectPosition { get; set; }

        /// <summary>
        /// Okresla czy reczny wpis w polu Vat
        /// </summary>
        public bool IsVatModifiedManually { get; set; }

        /// <summary>
        /// Okresla czy pozycja jest częścią set'a
        /// </summary>
        public bool IsElementOfSet { get; set; }
    }
}
