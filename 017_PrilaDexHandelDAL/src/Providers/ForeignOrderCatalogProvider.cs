/*
 * Catalog provider for foreign orders: catalogs come from ForeignOrderCatalogs and documents from
 * OrderDocuments, with table "ZO" and column "katalog".
 */
using System.Collections.Generic;
using PrilaDex.Handel.BusinessLayer.Entities.Documents;

namespace PrilaDex.Handel.Dal.Providers
{
    public class ForeignOrderCatalogProvider : BaseCatalogProvider<ForeignOrderCatalog>
    {
        /// <summary>
        /// Root is the number given as a decimal string, for example "2700".
        /// </summary>
        public override string Root => 2700.ToString();
        public override string TableName => "ZO";
        public override string ColumnName => "katalog";
        
        public override IEnumerable<ForeignOrderCatalog> GetCatalogs(ITradeDbContext tradeDbContext)
        {
            return tradeDbContext.ForeignOrderCatalogs;
        }

        public override IEnumerable<IDocumentBase> GetDocuments(ITradeDbContext tradeDbContext)
        {
            return tradeDbContext.OrderDocuments;
        }
    }
}
