/*
 * Writes a vindication status onto a document row in HM.DK, found by its guid, with parameterised
 * SQL, and reads that status back. After each write a second context looks up the row's integer id
 * and publishes a "DK" Modify notification through the update subscription, so listeners can
 * refresh that document.
 */
using PrilaDex.App.Interfaces.BasUpdate;
using PrilaDex.Handel.Interfaces.Repositories.Sales;
using System;
using System.Data.SqlClient;
using System.Linq;

namespace PrilaDex.Handel.Dal.Repositories
{
    public class VindicationSaleDocumentRepository : IVindicationSaleDocumentRepository
    {
        private readonly ITradeDbContextFactory tradeDbContextFactory;
        private readonly IBasUpdateSubscription basUpdate;

        public VindicationSaleDocumentRepository(ITradeDbContextFactory tradeDbContextFactory, IBasUpdateSubscription basUpdate)
        {
            this.tradeDbContextFactory = tradeDbContextFactory;
            this.basUpdate = basUpdate;
        }
        public void UpdateDocumentsStatusByDocumentGuid(Guid documentguid, string status)
        {
            // coalesce keeps an existing vindicationSentData and stamps the server's current time
            // only while it is still null, so repeated status changes do not move the first sent
            // time.
            var query = @"Update HM.DK SET statusWindykacji = @statusWindykacji, vindicationSentData = coalesce(vindicationSentData, GETDATE()) WHERE guid = @documentguid";

            using (var tradeDbContext = this.tradeDbContextFactory.Create())
            {
                // The affected row count is ignored, so a guid with no row is not an error.
                tradeDbContext.Database.ExecuteSqlCommand(query, new SqlParameter("@statusWindykacji", status), new SqlParameter("@documentguid", documentguid));
            }

            ExecSingleBasUpdate(documentguid);
        }

        public void UpdateDocumentsStatusByDocumentGuid(Guid documentguid, string status, string rejectionReason, DateTime sentData)
        {
            var query = @"Update HM.DK SET statusWindykacji = @statusWindykacji,
                            vindicationRejectionReason = @rejectionReason, 
                            vindicationSentData = @sentData WHERE guid = @documentguid";

            using (var tradeDbContext = this.tradeDbContextFactory.Create())
            {
                // Unlike the short overload, this one overwrites the sent date and stores a null
                // rejection reason as an empty string.
                tradeDbContext.Database.ExecuteSqlCommand(query, new SqlParameter("@statusWindykacji", status),
                                                                 new SqlParameter("@rejectionReason", rejectionReason ?? ""), 
                                                                 new SqlParameter("@sentData", sentData),
                                                                 new SqlParameter("@documentguid", documentguid));
            }

            ExecSingleBasUpdate(documentguid);
        }

        private void ExecSingleBasUpdate(Guid documentGuid)
        {
            int id = 0;
            var documentIdQuery = "SELECT id FROM HM.DK WHERE guid = @documentGuid";
            using (var tradeDbContext = tradeDbContextFactory.Create())
            {
                // No row for the guid gives 0 from FirstOrDefault, and the notification is still
                // published with that id.
                id = tradeDbContext.Database.SqlQuery<int>(documentIdQuery, new SqlParameter("@documentGuid", documentGuid)).FirstOrDefault();
            }

            basUpdate.Publish("DK",
                             id,
                              OperationType.Modify);
        }
        public string GetDocumentStatus(Guid documentGuid)
        {
            var statusQuery = "SELECT statusWindykacji FROM HM.DK WHERE guid = @documentGuid";
            using (var tradeDbContext = tradeDbContextFactory.Create())
            {
                // Null when no row matches the guid or its status column is null.
                return tradeDbContext.Database.SqlQuery<string>(statusQuery, new SqlParameter("@documentGuid", documentGuid)).FirstOrDefault();
            }
        }
    }
}
