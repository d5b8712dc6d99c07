// Part of the trade metadata DTOs (PrilaDex.Handel.Interfaces.Metadata.DTO) that no part of the first
// commit holds; written from its callers.
namespace PrilaDex.Handel.Interfaces.Metadata.DTO
{
    /// <summary>
    /// How the warehouse documents of a document are issued: the "InventoryDocumentIssueMode"
    /// dictionary of the trade DAL (0 automatic, 1 semi-automatic, 2 manual).
    /// </summary>
    public enum InventoryDocumentIssueMode
    {
        Automatic = 0,
        SemiAutomatic = 1,
        Manual = 2
    }
}
