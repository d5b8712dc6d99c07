/*
 * Reads products, product-set elements, base prices and product packages from the trade context.
 * Single-product lookups, set elements and base prices run inside OperationContext.Resolve. Their
 * key is "M." plus the class and method name, together with the lookup argument. The list, count
 * and package reads query the context directly. Every read creates and disposes its own context.
 */
using System;
using System.Collections.Generic;
using System.Data.SqlClient;
using System.Linq;
using PrilaDex.Common.Application;
using PrilaDex.Handel.BusinessLayer.Metadata.Entities.Products;
using PrilaDex.Handel.BusinessLayer.Metadata.Entities.Pricing;
using PrilaDex.Handel.Interfaces.Metadata.Repositories;

namespace PrilaDex.Handel.Dal.Metadata.Repositories.Products
{
    public class ProductRepository : IProductRepository
    {
        private readonly IMetadataTradeDbContextFactory tradeDbContextFactory;

        public ProductRepository(IMetadataTradeDbContextFactory tradeDbContextFactory)
        {
            this.tradeDbContextFactory = tradeDbContextFactory;
        }

        public Product GetProduct(int id)
        {
            // Both GetProduct overloads build the same operation id. They differ only in the
            // argument passed with it: the int id here and the string shortcut in the other
            // overload.
            var operationId = "M." + nameof(ProductRepository) + "." + nameof(GetProduct);
            return OperationContext.Resolve(operationId, id, () =>
            {
                using (var tradeDbContext = this.tradeDbContextFactory.Create())
                {
                    // Find looks the product up by primary key and returns null when it does not
                    // exist.
                    var product = tradeDbContext.Products.Find(id);
                    return product;
                }
            });
        }

        public Product GetProduct(string shortcut)
        {
            var operationId = "M." + nameof(ProductRepository) + "." + nameof(GetProduct);
            return OperationContext.Resolve(operationId, shortcut, () =>
            {
                using (var tradeDbContext = this.tradeDbContextFactory.Create())
                {
                    // Returns the first product with this shortcut, or null when none has it.
                    var product = tradeDbContext.Products.Where(x => x.Shortcut == shortcut).FirstOrDefault();
                    return product;
                }
            });
        }

        public IList<Product> GetProducts(IList<int> ids = null)
        {
            // A null or empty id list means no filter, so the whole Products table is returned
            // rather than an empty list. For example, GetProducts(new List<int>()) returns every
            // product.
            if (ids == null || ids.Count == 0)
            {
                using (var tradeDbContext = this.tradeDbContextFactory.Create())
                {
                    var product = tradeDbContext.Products.ToList();
                    return product;
                }
            }
            else
            {
                using (var tradeDbContext = this.tradeDbContextFactory.Create())
                {
                    var product = tradeDbContext.Products.Where(x => ids.Contains(x.Id)).ToList();
                    return product;
                }
            }
        }

        public IList<ProductElement> GetProductElements(int productSetId)
        {
            var operationId = "M." + nameof(ProductRepository) + "." + nameof(GetProductElements);
            return OperationContext.Resolve(operationId, productSetId, () =>
            {
                using (var tradeDbContext = this.tradeDbContextFactory.Create())
                {
                    // Only the parameter name is inlined into the command text, which becomes
                    // "EXEC [HM].[GetProductSetElements] @setId". The value is bound through the
                    // SqlParameter, so the set id itself never appears in the SQL string.
                    var productSetIdParameter = new SqlParameter("@setId", productSetId);
                    var productElements = tradeDbContext
                        .Database
                        .SqlQuery<ProductElement>(
                        $"EXEC [HM].[GetProductSetElements] " +
                        $"{productSetIdParameter.ParameterName}",
                        productSetIdParameter)
                        .ToList();
                    return productElements;
                }
            });
        }

        public BasePrice GetProductBasePrice(int productId)
        {
            var operationId = "M." + nameof(ProductRepository) + "." + nameof(GetProductBasePrice);
            return OperationContext.Resolve(operationId, productId, () =>
            {
                using (var tradeDbContext = this.tradeDbContextFactory.Create())
                {
                    // SingleOrDefault returns null when the product has no base price. It throws
                    // InvalidOperationException if more than one BasePrices row has this
                    // ProductId.
                    var product = tradeDbContext.BasePrices.Where(x => x.ProductId == productId).SingleOrDefault();
                    return product;
                }
            });
        }

        /// <summary>
        /// Counts the whole Products table in the database on every call. This count is not routed
        /// through OperationContext.
        /// </summary>
        public int GetProductsCount()
        {
            using (var tradeDbContext = this.tradeDbContextFactory.Create())
            {
                var count = tradeDbContext.Products.Count();
                return count;
            }
        }

        public IList<ProductPackage> GetProductPackages(int productId)
        {
            using (var tradeDbContext = this.tradeDbContextFactory.Create())
            {
                // Packages are matched on TwId, which this method compares with the product id.
                var product = tradeDbContext.ProductPackages.Where(p => p.TwId == productId).ToList();
                return product;
            }
        }
        
        public IList<ProductPackage> GetProductsPackages(IList<int> productIds)
        {
            using (var tradeDbContext = this.tradeDbContextFactory.Create())
            {
                // Does the same as GetProductPackages for many products in one query. An empty id
                // list yields an empty result, not every package.
                var product = tradeDbContext.ProductPackages.Where(x => productIds.Contains(x.TwId)).ToList();
                return product;
            }
        }
    }
}
