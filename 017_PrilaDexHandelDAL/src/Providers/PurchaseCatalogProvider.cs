using System.Collections.Generic;
// ReSharper disable once RedundantUsingDirective
using PrilaDex.Handel.BusinessLayer.Entities.Documents;

namespace PrilaDex.Handel.Dal.Providers
{
    /// <summary>
    /// PurchaseCatalogProvider
    /// </summary>
    public class PurchaseCatalogProvider : BaseCatalogProvider<PurchaseDocumentCatalog>
    {
        /// <summary>
        /// Root
        /// </summary>
        public override string Root => 2600.ToString();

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
        public override IEnumerable<PurchaseDocumentCatalog> GetCatalogs(ITradeDbContext tradeDbContext) => tradeDbContext.PurchaseDocumentCatalogs;

        /// <summary>
        /// GetDocuments
        /// </summary>
        /// <param name="tradeDbContext"></param>
        /// <returns></returns>
        public override IEnumerable<IDocumentBase> GetDocuments(ITradeDbContext tradeDbContext) => tradeDbContext.PurchaseDocuments;
    }
}
