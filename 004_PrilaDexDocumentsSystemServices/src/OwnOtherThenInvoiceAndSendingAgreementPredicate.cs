/*
 * Checks whether a document's type lies under the Own root of the document type tree, excluding
 * sale documents and sending-invoices agreements. The document's type is resolved and its provider
 * builds the specialized instance. After the exclusions, a recursive depth-first search of the
 * types nested under Own decides the result.
 */
using PrilaDex.Documents;
using PrilaDex.Documents.Services;
using Symfonia.Common.Defs;

namespace PrilaDex.DocumentsSystem.Services
{
    /// <summary>
    /// Implementacja predicate, tj. metody wskazującej, zwracającej true-false.
    /// </summary>
    public class OwnOtherThenInvoiceAndSendingAgreementPredicate
    {
        /// <summary>
        /// Callback.
        /// </summary>
        public bool Predicate(IDocument document)
        {
            IDocumentsType selectedDocType;
            FDocumentsTypes.GetDocumentsType(document.TypeId, out selectedDocType);

            if (selectedDocType == null)
                return false;

            IDocument specDocInstance = selectedDocType.DocumentProvider.CreateDocument(document);
            // Unlike the Foreign and Others checks, purchase documents are not excluded here. They
            // pass when their type is found under the Own root.
            if (specDocInstance == null || specDocInstance is ISaleDocument || specDocInstance is ISendingInvoicesAgreement)
                return false;

            return _FindDocumentTypes(new CIdentifier(DocumentsHierarchy.Types.Own.Guid), selectedDocType.Id);
        }

        /// <summary>
        /// Compares each child id with docTypeToFind, then descends into that child before moving
        /// to its siblings. It returns true at the first match and false once the whole subtree is
        /// exhausted.
        /// </summary>
        private bool _FindDocumentTypes(IIdentifier parentDocTypeId, IIdentifier docTypeToFind)
        {
            using (new PrilaDex.OnDemand.ReadOnDemandCache())
            {
                System.Collections.Generic.IEnumerable<IDocumentsType> types = null;
                FDocumentsTypes.GetNestedDocumentsTypes(parentDocTypeId, ref types);
                if (types != null)
                {
                    foreach (IDocumentsType dt in types)
                    {
                        if (dt.Id.Equals(docTypeToFind))
                            return true;

                        bool found =_FindDocumentTypes(dt.Id, docTypeToFind);
                        if (found)
                            return true;
                    }
                }
            }
            return false;
        }

    }
}
