/*
 * Tells whether price negotiation is allowed for a product or for the document price type, with an
 * optional contractor.
 */
namespace PrilaDex.Handel.Interfaces.Services.Products
{
    public interface IProductPermissionsManager
    {
        bool CanNegotiatePrice(int productId, int? contractorId);
        bool CanNegotiateDocumentPriceType(int? contractorId);
    }
}
