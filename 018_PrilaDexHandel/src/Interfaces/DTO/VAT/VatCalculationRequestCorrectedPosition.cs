namespace PrilaDex.Handel.Interfaces.DTO.VAT
{
    /// <summary>
    /// Adds the net value in PLN that corrected positions need.
    /// </summary>
    public class VatCalculationRequestCorrectedPosition : VatCalculationRequestPosition
    {
        /// <summary>
        /// Wartosc netto dla pozycji z PLN
        /// </summary>
        public decimal ValueNetPLN { get; set; }
    }
}
