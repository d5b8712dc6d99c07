/*
 * Plugin hooks around saving and issuing inventory documents: the save hooks receive the document
 * DTO, while the issue hooks receive only its id.
 */
using PrilaDex.Handel.Interfaces.DTO.InventoryDocuments;

namespace PrilaDex.Handel.Interfaces.Services.InventoryDocuments
{
    public interface IInventoryDocumentServicePlugin
    {
        void BeforeSave(IInventoryDocumentDTO inventoryDocumentDTO);
        void Save(IInventoryDocumentDTO inventoryDocumentDTO);
        void BeforeIssue(int inventoryDocumentId);
        void AfterIssue(int inventoryDocumentId);
    }
}
