/*
 * Fetches KSeF status fields for a set of documents from the HM.DK table with one raw SQL query,
 * mapping the aliased columns onto KsefDocumentInfoDBO by name.
 */
using System.Collections.Generic;
using PrilaDex.Handel.Dal;
using PrilaDex.Handel.Interfaces.Repositories.Sales;
using System.Linq;
using PrilaDex.Handel.Interfaces.DBO.Documents;

namespace PrilaDex.Handel.Dal.Repositories
{
    public class KsefDocumentRepository : IKsefDocumentRepository
    {
        private readonly ITradeDbContextFactory tradeDbContextFactory;

        public KsefDocumentRepository(ITradeDbContextFactory tradeDbContextFactory)
        {
            this.tradeDbContextFactory = tradeDbContextFactory;
        }

        public List<KsefDocumentInfoDBO> GetDocumentsForKsefStatus(IEnumerable<int> documentIds)
        {
            if (documentIds == null)
                return new List<KsefDocumentInfoDBO>();

            // Copying the sequence once means it is enumerated a single time; a null or empty
            // input returns an empty list without touching the database.
            var documentIdsList = documentIds.ToList();
            if (documentIdsList.Count == 0)
                return new List<KsefDocumentInfoDBO>();

            using (var tradeDbContext = tradeDbContextFactory.Create())
            {
                // The ids are ints, so joining them gives a plain numeric list such as "3,7,12",
                // which is inlined into the IN clause below.
                var ids = string.Join(",", documentIdsList);
                var query = $@"
SELECT 
    dk.id AS Id,
    dk.guidEarch AS GuidEarch,
    dk.kod AS DocumentNumber,
    ISNULL(dk.statusKsef, NULL) AS StatusKsef,
    ISNULL(dk.anulowany, 0) AS Canceled,
    CASE WHEN ISNULL(dk.BUFOR,0) <> 0 THEN CAST(1 AS bit) ELSE CAST(0 AS bit) END AS IsInBuffer,
    ISNULL(dk.eFaktura, 0) AS EInvoiceState
FROM HM.DK dk
WHERE dk.id IN ({ids})";

                // Ids with no HM.DK row produce no row, so the result can be shorter than the
                // input and its order is set by the database.
                var documentStatuses = tradeDbContext.Database.SqlQuery<KsefDocumentInfoDBO>(query).ToList();
                return documentStatuses;
            }
        }
    }
}
