/*
 * Adds no members; gives offer kinds a distinct type over sale-base settings.
 */
namespace PrilaDex.Handel.Interfaces.DTO
{
    public class OfferDocumentKind : SaleBaseDocumentKind
    {
    }
}
