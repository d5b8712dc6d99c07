using PrilaDex.Common.Metadata.API.DTO;
using PrilaDex.Handel.Interfaces.Metadata.DTO;

namespace PrilaDex.Handel.Interfaces.Services.Documents
{
    /// <summary>
    /// Adds positions taken from the documents listed in the related-documents field; the outcome
    /// is returned as an OperationResult rather than thrown.
    /// </summary>
    public interface IInventoryDocumentRemainingQuantityService
    {
        /// <summary>
        /// Dodaje pozycje z dokumentów dodanych w polu <see cref="InventoryDocument.RelatedToDocuments"/>.
        /// </summary>
        OperationResult AddRelatedTradePositions(ExecuteOperationArgs operationArgs,
            InventoryDocument inventoryDocument);
    }
}
