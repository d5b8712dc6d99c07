/*
 * Adds no members; sale kinds get their own type over the sale-base settings.
 */
namespace PrilaDex.Handel.Interfaces.DTO
{
    public class SaleDocumentKind : SaleBaseDocumentKind
    {
    }
}
