/*
 * Tells whether a document belongs to the Others branch of the document type tree and is not a
 * sale, purchase or sending-invoices-agreement document. The type is resolved from
 * document.TypeId, the provider builds the specialized instance, the excluded kinds are filtered
 * out, and a recursive search below the Others root looks for the type id.
 */
using PrilaDex.Documents;
using PrilaDex.Documents.Services;
using Symfonia.Common.Defs;

namespace PrilaDex.DocumentsSystem.Services
{
    /// <summary>
    /// Implementacja predicate, tj. metody wskazującej, zwracającej true-false.
    /// </summary>
    public class OtherPredicate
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
            if (specDocInstance == null || specDocInstance is ISaleDocument || specDocInstance is ISendingInvoicesAgreement ||
                specDocInstance is IPurchaseDocument)
                return false;

            // Only documents of none of the excluded kinds reach this point. The result then
            // depends only on where the type sits in the hierarchy.
            return _FindDocumentTypes(new CIdentifier(DocumentsHierarchy.Types.Others.Guid), selectedDocType.Id);
        }

        /// <summary>
        /// Each recursion level opens its own ReadOnDemandCache scope around the nested-type
        /// lookup. The using block disposes that scope on every exit, including the early return on
        /// a match. A type with no nested types (types left null) ends that branch with false.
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
