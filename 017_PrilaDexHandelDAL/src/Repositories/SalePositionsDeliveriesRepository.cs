/*
 * Returns the delivery rows recorded for one sale document, filtered by its document id.
 */
using System.Collections.Generic;
using System.Linq;
using PrilaDex.Handel.Interfaces.Repositories;
using PrilaDex.Handel.BusinessLayer.Entities;


namespace PrilaDex.Handel.Dal.Repositories
{
    public class SalePositionsDeliveriesRepository : ISalePositionsDeliveriesRepository
    {
        public IEnumerable<SalePositionsDeliveriesEntity> GetSalePositionsDeliveries(int documentId)
        {
            // The context is constructed directly instead of coming from a factory, and the
            // results are listed before it is disposed.
            using (var context = new TradeDbContext())
            {
                return context.SalePositionsDeliveries.Where(d => d.SaleDocumentId == documentId).ToList();
            }
        }
    }
}
