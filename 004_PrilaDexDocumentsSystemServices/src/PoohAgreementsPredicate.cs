/*
 * Returns a sending-invoices agreement only when AgreementService.IsAgreementFromBiznesPortal
 * accepts it. PredicateDocument resolves the type, builds the specialized instance and applies
 * that test. Predicate reduces the returned value to true when it is non-null.
 */
using System;
using PrilaDex.Documents;
using PrilaDex.Documents.Services;

namespace PrilaDex.DocumentsSystem.Services
{
    /// <summary>
    /// Implementacja predicate, tj. metody wskazującej, zwracającej true-false.
    /// </summary>
    public class PoohAgreementsPredicate
    {
        /// <summary>
        /// Callback.
        /// </summary>
        public bool Predicate(IDocument document)
        {
            return PredicateDocument(document) != null;
        }

        public ISendingInvoicesAgreement PredicateDocument(IDocument document)
        {
            IDocumentsType type;
            FDocumentsTypes.GetDocumentsType(document.TypeId, out type);

            if (type == null)
                return null;

            /// Konwertacja specjalizowanego Puchatka na właściwy typ.
            IDocument partialDoc = type.DocumentProvider.CreateDocument(document);
            ISendingInvoicesAgreement upo = partialDoc as ISendingInvoicesAgreement;
            // An instance that is not an ISendingInvoicesAgreement yields null without calling
            // AgreementService.
            if (partialDoc != null && upo != null && AgreementService.IsAgreementFromBiznesPortal(upo))
                return upo;
            else
                return null;
        }
    }
}
