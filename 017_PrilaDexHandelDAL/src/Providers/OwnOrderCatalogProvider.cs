using System.Collections.Generic;
// ReSharper disable once RedundantUsingDirective
using PrilaDex.Handel.BusinessLayer.Entities.Documents;

namespace PrilaDex.Handel.Dal.Providers
{
    /// <summary>
    /// OwnOrderCatalogProvider
    /// </summary>
    public class OwnOrderCatalogProvider : BaseCatalogProvider<OwnOrderCatalog>
    {
        /// <summary>
        /// Root
        /// </summary>
        public override string Root => 2800.ToString();

        /// <summary>
        /// TableName
        /// </summary>
        public override string TableName => "ZO";

        /// <summary>
        /// ColumnName
        /// </summary>
        public override string ColumnName => "katalog";

        /// <summary>
        /// GetCatalogs
        /// </summary>
        /// <param name="tradeDbContext"></param>
        public override IEnumerable<OwnOrderCatalog> GetCatalogs(ITradeDbContext tradeDbContext) => tradeDbContext.OwnOrderCatalogs;

        /// <summary>
        /// GetDocuments
        /// </summary>
        /// <param name="tradeDbContext"></param>
        /// <returns></returns>
        public override IEnumerable<IDocumentBase> GetDocuments(ITradeDbContext tradeDbContext) => tradeDbContext.OrderDocuments;
    }
}
