/*
 * Pairs a product id with whether its price may be negotiated.
 */
namespace PrilaDex.Handel.Interfaces.DTO.Products
{
    public class ProductEditPermissionsInfo
    {
        public int Id { get; set; } // Product Id
        public bool PriceNegotiationAllowed { get; set; }
    }
}
