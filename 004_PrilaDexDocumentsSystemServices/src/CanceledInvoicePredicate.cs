using System;
using PrilaDex.Documents;
using PrilaDex.Documents.Services;

namespace PrilaDex.DocumentsSystem.Services
{
    /// <summary>
    /// Implementacja predicate, tj. metody wskazującej, zwracającej true-false.
    /// </summary>
    public class CanceledInvoicePredicate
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
            ISaleDocument saleDoc = partialDoc as ISaleDocument;
            // Only sale documents can count as cancelled; any other kind yields false.
            if (saleDoc != null)
                return saleDoc.IsCanceled;
            else
                return false;
        }
    }
}
