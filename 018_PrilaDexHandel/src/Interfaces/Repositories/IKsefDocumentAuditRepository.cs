/*
 * Records one audit entry, a description text, against a document id.
 */
namespace PrilaDex.Handel.Interfaces.Repositories
{
    public interface IKsefDocumentAuditRepository
    {
        void Insert(int documentId, string description);
    }
}
