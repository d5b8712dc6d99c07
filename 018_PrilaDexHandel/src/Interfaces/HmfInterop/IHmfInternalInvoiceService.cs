namespace PrilaDex.Handel.Interfaces.HmfInterop
{
  /// <summary>
  /// Creates internal invoices for sale or inventory documents. The documentBase argument is a
  /// Tables value.
  /// </summary>
  public interface IHmfInternalInvoiceService
  {
        /// <summary>
        /// Creates internal invoice for given document. 
        /// </summary>
        /// <param name="documentId">
        /// Sale or inventory document identifier.
        /// </param>
        /// <param name="documentBase">
        /// Database base for given document.
        /// </param>
        /// <param name="isRelease">
        /// Is ReleaseMode? (true == WZ || PW; false == ZW/PZ documents)
        /// </param>
        int CreateForDocument(int documentId, short documentBase, bool isRelease);
        /// <summary>
        /// Create invoice for provided document and open it to edit.
        /// </summary>
        void CreateAndOpenForDocument(int documentId, short documentBase, bool isRelease);
        /// <summary>
        /// Is it possible to create invoice for selected document. F.e. document cannot be cancelled.
        /// </summary>
        /// <param name="isCanceled">Is document cancelled?</param>
        /// <param name="isIssued">Is document issued?</param>
        /// <param name="hasInternalInvoice">Has document already related invoice?</param>
        /// <param name="hasRelatedTradeDocuments">Work as is copy of original Harmonic code - condition lib.NagRel.Cnt != 0. </param>
        bool CanCreate(bool isCanceled, bool isIssued, bool hasInternalInvoice, bool hasRelatedTradeDocuments);
    }
}
