// Part of the trade business layer (PrilaDex.Handel.*) that no part of the first commit holds;
// written from its callers (ProductRepository.Save of a new product set).
using PrilaDex.Handel.BusinessLayer.Entities;
using PrilaDex.Handel.BusinessLayer.Entities.Products;

namespace PrilaDex.Handel.BusinessLayer.Fabrics
{
    public class ProductFabric : IProductFabric
    {
        public ProductSetWithoutPrice CreateProductSetWithoutPrice(ProductFlatView productFlatView)
        {
            return new ProductSetWithoutPrice { Shortcut = productFlatView.Shortcut, Name = productFlatView.Name };
        }

        public ProductsSetWithPrice CreateProductSetWithPrice(ProductFlatView productFlatView)
        {
            return new ProductsSetWithPrice { Shortcut = productFlatView.Shortcut, Name = productFlatView.Name, PKWiU = productFlatView.PKWiU };
        }
    }
}
