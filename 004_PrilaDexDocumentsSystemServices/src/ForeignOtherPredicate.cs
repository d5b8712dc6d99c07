/*
 * Decides whether a document sits somewhere below the Foreign node of the document type tree
 * without being one of the specialized kinds. It resolves the document's type and lets that type's
 * provider build the specialized instance. Sale, purchase and sending-invoices-agreement instances
 * are rejected, and then the types nested under the Foreign root are searched for the document's
 * type id.
 */
using PrilaDex.Documents;
using PrilaDex.Documents.Services;
using Symfonia.Common.Defs;

namespace PrilaDex.DocumentsSystem.Services
{
    /// <summary>
    /// Implementacja predicate, tj. metody wskazującej, zwracającej true-false.
    /// </summary>
    public class ForeignOtherPredicate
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
            // A null instance, or an instance of any of these three kinds, returns false before
            // the hierarchy is searched.
            if (specDocInstance == null || specDocInstance is ISaleDocument || specDocInstance is ISendingInvoicesAgreement||
                specDocInstance is IPurchaseDocument)
                return false;

            return _FindDocumentTypes(new CIdentifier(DocumentsHierarchy.Types.Foreign.Guid), selectedDocType.Id);
        }

        /// <summary>
        /// Depth-first search in which each child's id is compared first and its subtree is
        /// searched before the next sibling. The first match returns true. The starting parent id
        /// itself is never compared, only its descendants.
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

                        bool found = _FindDocumentTypes(dt.Id, docTypeToFind);
                        if (found)
                            return true;
                    }
                }
            }
            return false;
        }
    }
}
