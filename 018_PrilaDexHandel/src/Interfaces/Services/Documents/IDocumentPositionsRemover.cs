/*
 * Declares one call that removes empty positions from a document.
 */
namespace PrilaDex.Handel.Interfaces.Services.Documents
{
    using PrilaDex.Handel.Interfaces.Metadata.DTO;

    public interface IDocumentPositionsRemover
    {
        void RemoveEmptyPositions(BaseDocument doc);
    }
}
