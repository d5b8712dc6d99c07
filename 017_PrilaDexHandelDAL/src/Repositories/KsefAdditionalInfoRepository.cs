/*
 * Finds the KSeF additional-info record attached to a document id, opening a short-lived context
 * for each call.
 */
using PrilaDex.Handel.BusinessLayer.Entities;
using PrilaDex.Handel.Dal;
using PrilaDex.Handel.Interfaces.Repositories;
using System.Linq;

namespace PrilaDex.Handel.Dal.Repositories
{
    public class KsefAdditionalInfoRepository : IKsefAdditionalInfoRepository
    {
        private readonly ITradeDbContextFactory _tradeDbContextFactory;

        public KsefAdditionalInfoRepository(ITradeDbContextFactory tradeDbContextFactory)
        {
            _tradeDbContextFactory = tradeDbContextFactory;
        }

        public KsefAdditionalInfoEntity GetAdditionalInfoByDocumentId(int documentId)
        {
            using (var tradeDbContext = _tradeDbContextFactory.Create())
            {
                // Yields null when the document has none. If several rows share the DocumentId,
                // any one of them may come back because no ordering is applied.
                return tradeDbContext.KsefAdditionalInfos.FirstOrDefault(x => x.DocumentId == documentId);
            }
        }
    }
}
