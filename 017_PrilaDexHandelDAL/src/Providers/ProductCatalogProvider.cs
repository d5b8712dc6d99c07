using PrilaDex.Handel.BusinessLayer.Entities.Documents;
using PrilaDex.Handel.BusinessLayer.Entities;
using System.Collections.Generic;

namespace PrilaDex.Handel.Dal.Providers
{
    /// <summary>
    /// ProductCatalogProvider
    /// </summary>
    public class ProductCatalogProvider : BaseCatalogProvider<ProductCatalog>
    {
        /// <summary>
        /// Root
        /// </summary>
        public override string Root => 2200.ToString();

        /// <summary>
        /// TableName
        /// </summary>
        public override string TableName => "TW";

        /// <summary>
        /// ColumnName
        /// </summary>
        public override string ColumnName => "katalog";

        /// <summary>
        /// GetCatalogs
        /// </summary>
        /// <param name="tradeDbContext"></param>
        public override IEnumerable<ProductCatalog> GetCatalogs(ITradeDbContext tradeDbContext) => tradeDbContext.ProductCatalogs;

        /// <summary>
        /// GetDocuments
        /// </summary>
        /// <param name="tradeDbContext"></param>
        /// <returns></returns>
        public override IEnumerable<IDocumentBase> GetDocuments(ITradeDbContext tradeDbContext) => tradeDbContext.Products;
    }
}
