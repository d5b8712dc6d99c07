/*
 * Adds no members; purchase kinds reuse the trade-base payment settings under their own type.
 */
namespace PrilaDex.Handel.Interfaces.DTO
{
    public class PurchaseDocumentKind : TradeBaseDocumentKind
    {
    }
}
