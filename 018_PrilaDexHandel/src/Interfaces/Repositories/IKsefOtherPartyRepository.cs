/*
 * Lists the KSeF other parties on a document, and copies them from one document to another.
 */
using PrilaDex.Handel.Interfaces.DTO;
using System.Collections.Generic;

namespace PrilaDex.Handel.Interfaces.Repositories
{
    public interface IKsefOtherPartyRepository
    {
        List<KsefOtherPartyDto> GetOtherPartiesByDocumentId(int documentId);
        void CopyOtherParties(int sourceDocumentId, int targetDocumentId);
    }
}
