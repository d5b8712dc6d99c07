/*
 * Catalog provider for offers: catalogs come from OfferCatalogs and documents from OfferDocuments,
 * with table "OfferDocuments" and column "CatalogId".
 */
using System.Collections.Generic;
using PrilaDex.Handel.BusinessLayer.Entities.Documents;

namespace PrilaDex.Handel.Dal.Providers
{
    public class OfferCatalogProvider : BaseCatalogProvider<OfferCatalog>
    {
        public override string Root => 3000.ToString();
        public override string TableName => "OfferDocuments";
        public override string ColumnName => "CatalogId";
        
        public override IEnumerable<OfferCatalog> GetCatalogs(ITradeDbContext tradeDbContext)
        {
            return tradeDbContext.OfferCatalogs;
        }
        
        public override IEnumerable<IDocumentBase> GetDocuments(ITradeDbContext tradeDbContext)
        {
            return tradeDbContext.OfferDocuments;
        }
    }
}
