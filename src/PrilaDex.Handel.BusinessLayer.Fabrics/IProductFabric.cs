// Part of the trade business layer (PrilaDex.Handel.*) that no part of the first commit holds;
// written from its callers (ProductRepository.Save of a new product set).
using PrilaDex.Handel.BusinessLayer.Entities;
using PrilaDex.Handel.BusinessLayer.Entities.Products;

namespace PrilaDex.Handel.BusinessLayer.Fabrics
{
    /// <summary>
    /// Creates a product set of its concrete type from the flat view of a product.
    /// </summary>
    public interface IProductFabric
    {
        ProductSetWithoutPrice CreateProductSetWithoutPrice(ProductFlatView productFlatView);

        ProductsSetWithPrice CreateProductSetWithPrice(ProductFlatView productFlatView);
    }
}
