using System.Collections.Generic;
// ReSharper disable once RedundantUsingDirective
using PrilaDex.Handel.BusinessLayer.Entities.Documents;

namespace PrilaDex.Handel.Dal.Providers
{
    /// <summary>
    /// SaleCatalogProvider
    /// </summary>
    public class SaleCatalogProvider : BaseCatalogProvider<SaleDocumentCatalog>
    {
        /// <summary>
        /// Root
        /// </summary>
        public override string Root => 2300.ToString();

        /// <summary>
        /// TableName
        /// </summary>
        public override string TableName => "DK";

        /// <summary>
        /// ColumnName
        /// </summary>
        public override string ColumnName => "katalog";

        /// <summary>
        /// GetCatalogs
        /// </summary>
        /// <param name="tradeDbContext"></param>
        public override IEnumerable<SaleDocumentCatalog> GetCatalogs(ITradeDbContext tradeDbContext) => tradeDbContext.SaleDocumentCatalogs;

        /// <summary>
        /// GetDocuments
        /// </summary>
        /// <param name="tradeDbContext"></param>
        /// <returns></returns>
        public override IEnumerable<IDocumentBase> GetDocuments(ITradeDbContext tradeDbContext) => tradeDbContext.SaleDocuments;
    }
}
