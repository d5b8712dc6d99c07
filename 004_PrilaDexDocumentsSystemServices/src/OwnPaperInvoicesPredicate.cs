/*
 * Tells whether a document is a sale document that is not electronic. Predicate resolves the type,
 * builds the specialized instance through the provider, and hands it to PredicateSpecialized.
 */
using PrilaDex.Documents;
using PrilaDex.Documents.Services;

namespace PrilaDex.DocumentsSystem.Services
{
    /// <summary>
    /// Implementacja predicate, tj. metody wskazującej, zwracającej true-false.
    /// </summary>
    public class OwnPaperInvoicesPredicate
    {
        /// <summary>
        /// Callback.
        /// </summary>
        public bool Predicate(IDocument document)
        {
            IDocumentsType type;
            FDocumentsTypes.GetDocumentsType(document.TypeId, out type);

            if (type == null || type.DocumentProvider == null)
            {
                return false;
            }

            // Konwertacja specjalizowanego Puchatka na właściwy typ.
            var specializedDoc = type.DocumentProvider.CreateDocument(document);
            return PredicateSpecialized(specializedDoc);
        }


        public bool PredicateSpecialized(IDocument document)
        {
            ISaleDocument saleDocument = document as ISaleDocument;
            // This is not simply the negation of the electronic check in
            // OwnElectronicInvoicesPredicate. A null or non-sale document is false in both checks,
            // so only sale documents are split between the two.
            return saleDocument != null && !saleDocument.IsElectronic;
        }
    }
}
