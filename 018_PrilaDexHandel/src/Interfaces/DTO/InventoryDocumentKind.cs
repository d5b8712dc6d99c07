/*
 * Adds no members; gives inventory document kinds their own type.
 */
namespace PrilaDex.Handel.Interfaces.DTO
{
    public class InventoryDocumentKind : DocumentKind
    {
    }
}
