using System.Collections.Generic;

namespace PrilaDex.Handel.Interfaces.DTO.VAT
{
    /// <summary>
    /// Input to the VAT calculation, built by VatCalculationRequestBuilder.
    /// </summary>
    public class VatCalculationRequest
    {
        /// <summary>
        /// Nullable, but the builder always sets it, so requests from the builder never hold null
        /// here.
        /// </summary>
        public bool? SumOfPositionsCalculationMethod { get; set; }

        /// <summary>
        /// Okresla czy dokument wyswietlany jest w kwotach brutto czy netto
        /// </summary>
        public bool IsGross { get; set; }

        /// <summary>
        /// Kurs dokumentu
        /// </summary>
        public decimal CurrencyRate { get; set; }

        /// <summary>
        /// Okresla czy dokument jest korektą ilościową
        /// </summary>
        public bool Correction { get; set; }

        /// <summary>
        /// Okresla czy dokument jest korektą wartościową
        /// </summary>
        public bool CorrectionAsDifference { get; set; }

        /// <summary>
        /// Pozycje
        /// </summary>
        public List<VatCalculationRequestPosition> Positions { get; set; }

        /// <summary>
        /// Pozycje powiązane
        /// </summary>
        public List<VatCalculationRequestCorrectedPosition> CorrectedPositions { get; set; }

        public bool IsCurrencyRateCorrected { get; set; }

        public decimal CurrencyRateCorrected { get; set; }

        public bool SeparatelyRecalculatePlnAndCurrency { get; set; }
    }
}
