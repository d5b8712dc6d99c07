/*
 * Extends the products navigator with short and choice lists, saving, locking, edit permission and
 * document info lookups, set element expansion, and units looked up for a group of product ids.
 */
using PrilaDex.Handel.Core.Interfaces.DTO.Products;
using PrilaDex.Handel.BusinessLayer.Entities;
using PrilaDex.Handel.BusinessLayer.Interfaces.Navigators;
using PrilaDex.Users.Interfaces.Interceptors;
using System.Collections.Generic;
using System.Linq;
using PrilaDex.Handel.Interfaces.DTO.Products;
using PrilaDex.Handel.Interfaces.DBO.Documents;

namespace PrilaDex.Handel.Core.Interfaces.Repositories.Products
{
    public interface IProductRepository : IProductsNavigator
    {
        List<ProductShortInfo> GetProductsShortInfoList();
        List<ProductChoiceInfo> GetProductsChoiceInfoList();
        /// <summary>
        /// The attribute marks Save with its required user permissions, given as a string of
        /// key-to-code pairs.
        /// </summary>
        [RequiredUserPermissions("{'Symfonia':'2150','SymfoniaERP':'HMF2150'}")]
        void Save(Product product);
        /// <summary>
        /// Returns a bool, so callers must branch on the result.
        /// </summary>
        bool TryLockProduct(int id);
        IQueryable<ProductsShort> GetProductsShortIQueryable();

        ProductEditPermissionsInfo GetProductEditPermissionsInfo(int productId);
        DocumentProductInfoDBO GetDocumentProductInfo(int productId);
        /// <summary>
        /// Takes the set id, a flag for decomposing with price and a double multiplier; the element
        /// type is written fully qualified.
        /// </summary>
        IEnumerable<PrilaDex.Handel.BusinessLayer.Entities.Products.ProductElement> GetProductSetElements(int productSetId, bool decomposeProductSetWithPrice, double setMultiplier);
        /// <summary>
        /// Maps each given product id to a string in a dictionary keyed by that id.
        /// </summary>
        Dictionary<int, string> GetProductsJM(IEnumerable<int> products);
    }
}
