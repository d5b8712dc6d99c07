/*
 * Tells whether a document is an electronic sale document. Predicate resolves the type and builds
 * the specialized instance, and PredicateSpecialized then tests that instance.
 */
using PrilaDex.Documents;
using PrilaDex.Documents.Services;

namespace PrilaDex.DocumentsSystem.Services
{
    /// <summary>
    /// Implementacja predicate, tj. metody wskazującej, zwracającej true-false.
    /// </summary>
    public class OwnElectronicInvoicesPredicate
    {
        /// <summary>
        /// Callback.
        /// </summary>
        public bool Predicate(IDocument document)
        {
            IDocumentsType type;
            FDocumentsTypes.GetDocumentsType(document.TypeId, out type);

            // An unknown type, or a type without a provider, gives false before any instance is
            // built.
            if (type == null || type.DocumentProvider == null)
            {
                return false;
            }

            // Konwertacja specjalizowanego Puchatka na właściwy typ.
            return PredicateSpecialized(type.DocumentProvider.CreateDocument(document));
        }


        /// <summary>
        /// Can be called directly with an already specialized document. A null or non-sale document
        /// gives false, because the as cast yields null.
        /// </summary>
        public bool PredicateSpecialized(IDocument document)
        {
            ISaleDocument saleDocument = document as ISaleDocument;
            return saleDocument != null && saleDocument.IsElectronic;
        }
        
    }
}
