/*
 * Declares a single call that updates document packages for a document id.
 */
namespace PrilaDex.Handel.Interfaces.Metadata.Repositories
{
    public interface IDocumentPackagesRepository
    {
        void UpdateDocumentPackages(int docId);
    }
}
