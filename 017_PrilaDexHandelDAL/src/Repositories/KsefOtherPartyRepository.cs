/*
 * Reads a document's KSeF other parties and copies them from one document to another. Reading
 * filters with LINQ and leaves out rows flagged IsAutomaticRowDeleted, while copying is handed
 * entirely to the HM.CopyKsefRelatedParties stored procedure.
 */
using PrilaDex.Handel.Interfaces.Repositories;
using System.Collections.Generic;
using System.Linq;
using PrilaDex.Handel.Interfaces.DTO;

namespace PrilaDex.Handel.Dal.Repositories
{
    public class KsefOtherPartyRepository : IKsefOtherPartyRepository
    {
        private readonly ITradeDbContextFactory _tradeDbContextFactory;

        public KsefOtherPartyRepository(ITradeDbContextFactory tradeDbContextFactory)
        {
            _tradeDbContextFactory = tradeDbContextFactory;
        }

        public List<KsefOtherPartyDto> GetOtherPartiesByDocumentId(int documentId)
        {
            // Returns an empty list when the document has no parties that are not flagged as
            // deleted.
            using (var tradeDbContext = _tradeDbContextFactory.Create())
                return tradeDbContext.KsefOtherParties.Where(x => x.DocumentId == documentId && !x.IsAutomaticRowDeleted).ToList();
        }

        public void CopyOtherParties(int sourceDocumentId, int targetDocumentId)
        {
            using (var tradeDbContext = _tradeDbContextFactory.Create())
            {
                // Both ids are passed as typed int parameters that match the names in the EXEC
                // text. The procedure decides what is copied, and no result is read back.
                var parameters = new[]
                {
                    new System.Data.SqlClient.SqlParameter("@sourceDocumentId", System.Data.SqlDbType.Int) { Value = sourceDocumentId },
                    new System.Data.SqlClient.SqlParameter("@targetDocumentId", System.Data.SqlDbType.Int) { Value = targetDocumentId }
                };

                // ExecuteSqlCommand sends the command right away, so no SaveChanges call is
                // needed.
                tradeDbContext.Database.ExecuteSqlCommand("EXEC HM.CopyKsefRelatedParties @sourceDocumentId, @targetDocumentId", parameters);
            }
        }
    }
}
