using System;
using PrilaDex.Documents;
using PrilaDex.Documents.Services;

namespace PrilaDex.DocumentsSystem.Services
{
    /// <summary>
    /// Implementacja predicate, tj. metody wskazującej, zwracającej true-false.
    /// </summary>
    public class NotSentSendableDocumentPredicate
    {
        /// <summary>
        /// Callback.
        /// </summary>
        public bool Predicate(IDocument document)
        {
            IDocumentsType type;
            FDocumentsTypes.GetDocumentsType(document.TypeId, out type);

            // An unknown type counts as not sendable, so the document is excluded.
            if (type == null)
                return false;

            /// Konwertacja specjalizowanego Puchatka na właściwy typ.
            IDocument partialDoc = type.DocumentProvider.CreateDocument(document);
            ISendableDocument saleDoc = partialDoc as ISendableDocument;
            // Documents that cannot be sent at all are excluded, not treated as pending.
            if (saleDoc != null)
                return !saleDoc.IsSent;
            else
                return false;
        }
    }
}
