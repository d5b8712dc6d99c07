using PrilaDex.Handel.Interfaces.Metadata.DTO;

namespace PrilaDex.Handel.Interfaces.Services.Documents
{
    /// <summary>
    /// Serwis do pozycji służący do zmiany stron operacji gospodarczych oraz rozliczania tego zdarzenia
    /// </summary>
    public interface IOOSetterService
    {
        /// <summary>
        /// Zmienia i laduje strony Operacji Gospodarczej oraz wywołuje zmiany w contenerze dla dokumentu sprzedaży
        /// </summary>
        /// <param name="document">Dokument</param>
        /// <param name="position">Pozycja</param>
        void ChangeOO(SaleBaseDocument document, SaleBasePosition position);

        /// <summary>
        /// Zmienia i laduje strony Operacji Gospodarczej oraz wywołuje zmiany w contenerze dla dokumentu zakupu
        /// </summary>
        /// <param name="document">Dokument</param>
        /// <param name="position">Pozycja</param>
        void ChangeOO(PurchaseDocument document, PurchasePosition position);
    }
}
