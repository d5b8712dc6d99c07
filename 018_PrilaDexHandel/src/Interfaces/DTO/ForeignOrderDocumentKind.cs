/*
 * Adds no members; it only gives sale-base kind settings a separate type.
 */
namespace PrilaDex.Handel.Interfaces.DTO
{
    public class ForeignOrderDocumentKind : SaleBaseDocumentKind
    {
    }
}
