namespace PrilaDex.Documents
{
    /// <summary>
    /// Dokument handlowy (faktura sprzedaży lub zakupu): elektroniczny lub papierowy.
    /// </summary>
    public interface ICommercialDocument : IDocument
    {
        bool IsElectronic { get; set; }
    }
}
