/*
 * Catalog provider for inventory documents: catalogs come from InventoryDocumentCatalogs and
 * documents from InventoryDocuments, with table "MG" and column "katalog".
 */
using System.Collections.Generic;
using PrilaDex.Handel.BusinessLayer.Entities.Documents;

namespace PrilaDex.Handel.Dal.Providers
{
    public class InventoryCatalogProvider : BaseCatalogProvider<InventoryDocumentCatalog>
    {
        /// <summary>
        /// Root is the number given as a decimal string, for example "2500".
        /// </summary>
        public override string Root => 2500.ToString();
        public override string TableName => "MG";
        public override string ColumnName => "katalog";
        
        public override IEnumerable<InventoryDocumentCatalog> GetCatalogs(ITradeDbContext tradeDbContext)
        {
            return tradeDbContext.InventoryDocumentCatalogs;
        }
        
        public override IEnumerable<IDocumentBase> GetDocuments(ITradeDbContext tradeDbContext)
        {
            return tradeDbContext.InventoryDocuments;
        }
    }
}
