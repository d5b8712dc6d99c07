namespace PrilaDex.Common.Business.Interfaces.Ksef
{
    /// <summary>
    /// Opens and refreshes the KSeF invoice preview.
    /// </summary>
    public interface IKSeFPreviewProxy
    {
        void Show(); // Otwiera podgląd faktury KSeF
        void Navigate(int id, string documentNumber, System.Guid ksefGuid);  // Ładuje nowo wybraną fakturę z kartoteki.
        bool IsPreviewVisible { get; }  // Sprawdza, czy podgląd istnieje i nie jest zamknięty.
    }
}
