/*
 * Loads the contract and order rows linked to one KSeF additional-info record, and each method
 * opens and disposes its own context. Both methods query the same table and differ only in the
 * ContractOrderType value they filter on: the method named for contracts uses 0 and the one named
 * for orders uses 1.
 */
using System.Collections.Generic;
using System.Linq;
using PrilaDex.Handel.BusinessLayer.Entities;
using PrilaDex.Handel.Dal;
using PrilaDex.Handel.Interfaces.Repositories;

namespace PrilaDex.Handel.Dal.Repositories
{
    public class KsefAdditionalInfoContractAndOrderRepository : IKsefAdditionalInfoContractAndOrderRepository
    {
        private readonly ITradeDbContextFactory _tradeDbContextFactory;

        public KsefAdditionalInfoContractAndOrderRepository(ITradeDbContextFactory tradeDbContextFactory)
        {
            _tradeDbContextFactory = tradeDbContextFactory;
        }

        public List<KsefAdditionalInfoContractOrderEntity> GetKsefAdditionalInfoContractsByKsefAdditionalInfoId(int ksefAdditionalInfoId)
        {
            using (var tradeDbContext = _tradeDbContextFactory.Create())
            {
                // ToList runs the query while the context is still open, so the caller gets loaded
                // rows rather than a deferred query tied to a disposed context.
                return tradeDbContext.KsefAdditionalInfoContractAndOrders.Where(x => x.KsefAdditionalInfoId == ksefAdditionalInfoId && x.ContractOrderType == 0).ToList();
            }
        }

        public List<KsefAdditionalInfoContractOrderEntity> GetKsefAdditionalInfoOrderByKsefAdditionalInfoId(int ksefAdditionalInfoId)
        {
            using (var tradeDbContext = _tradeDbContextFactory.Create())
            {
                // Same query with type 1; an id with no matching rows yields an empty list, not
                // null.
                return tradeDbContext.KsefAdditionalInfoContractAndOrders.Where(x => x.KsefAdditionalInfoId == ksefAdditionalInfoId && x.ContractOrderType == 1).ToList();
            }
        }
    }
}
