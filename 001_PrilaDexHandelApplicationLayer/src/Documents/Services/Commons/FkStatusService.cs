/*
 * Reports whether a document has a given internal status in the FK system, either booked or in the
 * FK buffer, by reading its internal status and comparing the status identifiers.
 */
using PrilaDex.CommonDocuments.Client;
using PrilaDex.DocumentsSystem.DocumentsHierarchy.Dictionaries;
using System;

namespace PrilaDex.Handel.ApplicationLayer.Documents.Services.Commons
{
    public class FkStatusService : Handel.Interfaces.Services.Documents.IFkStatusService
    {
        public bool IsDocumentBookedInFk(Guid documentGuid)
        {
            return IsDocumentInFk(documentGuid, Statuses.Elements.AccountPosted.Guid);
        }

        public bool IsDocumentInFkBuffer(Guid documentGuid)
        {
            return IsDocumentInFk(documentGuid, Statuses.Elements.FKBuffer.Guid);
        }

        private bool IsDocumentInFk(Guid documentGuid, Guid guidToCheck)
        {
            // Reads only the internal status type, and a match means the status identifier equals
            // the one asked for.
            ClientFacade.GetDocumentStatus(documentGuid, PrilaDex.DocumentsSystem.DocumentsHierarchy.Dictionaries.StatusTypes.Elements.Internal.Guid, out var statusGuid);
            return statusGuid.Equals(guidToCheck);
        }
    }
}
