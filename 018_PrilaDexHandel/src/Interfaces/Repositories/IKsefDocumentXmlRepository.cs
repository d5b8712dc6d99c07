/*
 * Stores and reads a document's KSeF XML, as text or bytes, together with its hash and number. It
 * checks whether the XML exists and removes it by document or by position, giving a cause.
 */
using PrilaDex.Handel.Interfaces.DTO.Ksef;

namespace PrilaDex.Handel.Interfaces.Repositories
{
    public interface IKsefDocumentXmlRepository
    {
        string GetDocumentXml(int documentId);
        byte[] GetDocumentXmlBytes(int documentId);
        string GetDocumentHash(int documentId);
        /// <summary>
        /// Saving takes the seller NIP, the context NIP and a short schema version together with
        /// the XML text.
        /// </summary>
        void SaveDocumentXml(int documentId, string xmlContent, string sellerNip, string contextNip, short schemaVersion);
        KsefDocumentDTO GetDocument(int documentId);
        string GetDocumentNumber(int documentId);
        bool Exists(int documentId);
        void RemoveByDocumentId(int documentId, string operationCause);
        void RemoveByPositionId(int documentId, int positionId, string operationCauseint);
    }
}
