using PrilaDex.Handel.Interfaces.Metadata.DTO;

namespace PrilaDex.Handel.Interfaces.Services.Documents
{
    /// <summary>
    /// Decides whether the split payment mechanism applies to a document.
    /// </summary>
    public interface ISplitPaymentService
    {
        /// <summary>
        /// Sprawdza, że dokument powinien być realizowany jako mechanizm podzielonej płatności
        /// </summary>
        /// <param name="doc">Dokument do sprawdzenia</param>
        /// <returns>Status sprawdzenia</returns>
        bool ShouldBeSplitPayment(TradeBaseDocument doc);
    }
}
