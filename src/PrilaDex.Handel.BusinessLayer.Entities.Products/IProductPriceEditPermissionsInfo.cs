// Part of the trade business layer (PrilaDex.Handel.*) that no part of the first commit holds;
// written from its callers and from the Handel DAL mappings.
namespace PrilaDex.Handel.BusinessLayer.Entities.Products
{
    /// <summary>
    /// A product whose card says whether its price may be negotiated on a document (articles,
    /// services, packagings, margin services and sets with their own price); 1 allows it.
    /// </summary>
    public interface IProductPriceEditPermissionsInfo
    {
        int Id { get; }
        short IsPriceNegotiable { get; }
    }
}
