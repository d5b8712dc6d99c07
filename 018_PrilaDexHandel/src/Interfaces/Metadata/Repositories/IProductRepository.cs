using PrilaDex.Handel.BusinessLayer.Metadata.Entities.Pricing;
using PrilaDex.Handel.BusinessLayer.Metadata.Entities.Products;
using System.Collections.Generic;

namespace PrilaDex.Handel.Interfaces.Metadata.Repositories
{
    /// <summary>
    /// Product reads.
    /// </summary>
    public interface IProductRepository
    {
        /// <summary>
        /// ids defaults to null, so callers may omit the filter.
        /// </summary>
        IList<Product> GetProducts(IList<int> ids = null);

        Product GetProduct(int id);

        /// <summary>
        /// Lookup by shortcut rather than by id.
        /// </summary>
        Product GetProduct(string shortcut);

        /// <summary>
        /// Components of a product set.
        /// </summary>
        IList<ProductElement> GetProductElements(int productSetId);

        BasePrice GetProductBasePrice(int productId);

        int GetProductsCount();

        /// <summary>
        /// Pobiera listę przeliczników dla produktu o podanym ID.
        /// </summary>
        /// <param name="productId">ID produktu</param>
        /// <returns>Lista przeliczników dla produktu</returns>
        IList<ProductPackage> GetProductPackages(int productId);

        /// <summary>
        /// Pobiera listę przeliczników dla listy ID produktów.
        /// </summary>
        /// <param name="productIds">Lista ID produktów</param>
        /// <returns>Lista przeliczników dla wszystkich produktów</returns>
        IList<ProductPackage> GetProductsPackages(IList<int> productIds);
    }
}
