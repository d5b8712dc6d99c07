// The documents system as trade code asks it (001 FkStatusService): the status of a stored document.
using System;
using PrilaDex.Documents;
using PrilaDex.Documents.Services;
using PrilaDex.DocumentsSystem.DocumentsHierarchy.Dictionaries;
using Symfonia.Common.Defs;

namespace PrilaDex.CommonDocuments.Client
{
    public static class ClientFacade
    {
        /// <summary>
        /// The status of the given status type that the document (by Guid) stands in; Guid.Empty when the
        /// document has none. The internal status is the one the documents kept as InternalStateId
        /// ("key;guid"), as the sale and purchase documents of the documents system keep it.
        /// </summary>
        public static IResult GetDocumentStatus(Guid documentGuid, Guid statusTypeGuid, out Guid statusGuid)
        {
            CResult result = new CResult("ClientFacade.GetDocumentStatus");
            statusGuid = Guid.Empty;
            if (statusTypeGuid != StatusTypes.Elements.Internal.Guid)
            {
                result.Add(new ArgumentException("Nieznany typ statusu dokumentu.", nameof(statusTypeGuid)));
                return result;
            }

            if (result.Check(FDocuments.GetDocument(new CIdentifier(documentGuid), out IDocument document)).Error)
                return result;

            if (document is DBDocument stored && stored.Properties.TryGetValue("InternalStateId", out string value) && !string.IsNullOrEmpty(value))
            {
                statusGuid = new Guid(value.Substring(value.IndexOf(';') + 1));
            }

            return result;
        }
    }
}
