/*
 * Declares one call that reindexes the positions of a document.
 */
namespace PrilaDex.Handel.Interfaces.Services.Documents
{
    using PrilaDex.Handel.Interfaces.Metadata.DTO;

    public interface IDocumentPositionsIndexer
    {
        void ReindexPositions(BaseDocument doc);
    }
}
