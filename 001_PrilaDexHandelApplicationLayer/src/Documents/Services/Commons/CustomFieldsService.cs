/*
 * Copies custom field values from a foreign order to a sale document. It runs two stored
 * procedures one after the other on a new TradeDbContext, and both receive the same order id and
 * sale-document id as Int parameters.
 */
using PrilaDex.Handel.Dal;
using PrilaDex.Handel.Interfaces.Metadata.Repositories;
using System.Data;
using System.Data.SqlClient;

namespace PrilaDex.Handel.ApplicationLayer.Documents.Services.Commons
{
    public class CustomFieldsService : ICustomFieldsService
    {
        public void CopyCustomFieldsFromForeignOrderToSaleDocument(int foreignOrderID, int saleDocumentID)
        {
            using (TradeDbContext tradeDbContext = new TradeDbContext())
            {
                // The procedures run as two separate commands, so a failure in the second one does
                // not undo the first.
                tradeDbContext.Database.ExecuteSqlCommand("exec HM.CopyOwnFieldsFromOrderToInvoice @foID, @sdID",
                    new SqlParameter("foID", SqlDbType.Int) { Value = foreignOrderID },
                    new SqlParameter("sdID", SqlDbType.Int) { Value = saleDocumentID }
                    );
                tradeDbContext.Database.ExecuteSqlCommand("exec HM.CopyOwnFieldsFromZMOtoFVS @foID, @sdID",
                    new SqlParameter("foID", SqlDbType.Int) { Value = foreignOrderID },
                    new SqlParameter("sdID", SqlDbType.Int) { Value = saleDocumentID }
                    );
            }
        }
    }
}
