using PrilaDex.Documents;
using PrilaDex.Documents.Services;

namespace PrilaDex.DocumentsSystem.Services
{
    /// <summary>
    /// Implementacja predicate, tj. metody wskazującej, zwracającej true-false.
    /// </summary>
    public class ForeignElectronicInvoicesPredicate
    {
        /// <summary>
        /// Callback.
        /// </summary>
        public bool Predicate(IDocument document)
        {
            IDocumentsType type;
            FDocumentsTypes.GetDocumentsType(document.TypeId, out type);

            if (type == null)
                return false;

            /// Konwertacja specjalizowanego Puchatka na właściwy typ.
            IDocument partialDoc = type.DocumentProvider.CreateDocument(document);
            // Received invoices are purchase documents; true only when such a document is
            // electronic.
            return (partialDoc != null && partialDoc is IPurchaseDocument) ? (partialDoc as IPurchaseDocument).IsElectronic : false;
        }
    }
}
