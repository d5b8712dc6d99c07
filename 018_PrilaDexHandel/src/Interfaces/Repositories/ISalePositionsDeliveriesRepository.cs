/*
 * Lists the deliveries behind the positions of one sale document, found by document id.
 */
using PrilaDex.Handel.BusinessLayer.Entities;
using System.Collections.Generic;

namespace PrilaDex.Handel.Interfaces.Repositories
{
    public interface ISalePositionsDeliveriesRepository
    {
        IEnumerable<SalePositionsDeliveriesEntity> GetSalePositionsDeliveries(int documentId);
    }
}
