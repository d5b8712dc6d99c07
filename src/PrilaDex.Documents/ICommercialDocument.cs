namespace PrilaDex.Documents
{
    /// <summary>
    /// Dokument handlowy (faktura sprzedaży lub zakupu): elektroniczny lub papierowy.
    /// </summary>
    public interface ICommercialDocument : IDocument
    {
        bool IsElectronic { get; set; }
        /// <summary>The document's XML data.</summary>
        IAttachment InvoiceData { get; set; }
        /// <summary>The document kind (an element of the kinds dictionary).</summary>
        Symfonia.Common.Defs.IIdentifier KindId { get; set; }
    }
}
