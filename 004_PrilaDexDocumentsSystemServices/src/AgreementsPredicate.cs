using System;
using PrilaDex.Documents;
using PrilaDex.Documents.Services;

namespace PrilaDex.DocumentsSystem.Services
{
    /// <summary>
    /// Implementacja predicate, tj. metody wskazującej, zwracającej true-false.
    /// </summary>
    public class AgreementsPredicate
    {
        /// <summary>
        /// Callback.
        /// </summary>
        public bool Predicate(IDocument document)
        {
            return PredicateDocument(document) != null;
        }

        /// <summary>
        /// Returns the specialized agreement, or null when the type is unknown or the document is
        /// not an agreement; there is no origin check here.
        /// </summary>
        public ISendingInvoicesAgreement PredicateDocument(IDocument document)
        {
            IDocumentsType type;
            FDocumentsTypes.GetDocumentsType(document.TypeId, out type);

            if (type == null)
                return null;

            /// Konwertacja specjalizowanego Puchatka na właściwy typ.
            IDocument partialDoc = type.DocumentProvider.CreateDocument(document);
            return partialDoc as ISendingInvoicesAgreement;
        }
        
    }
}
