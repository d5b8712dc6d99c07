/*
 * Returns the settlement rows of one additional info record whose SettlementType is false, taken
 * from the KsefAdditionalInfoSettlements set of a new trade database context. Rows with
 * SettlementType true are left out. ToList runs the query before the context is disposed, and no
 * matches give an empty list.
 */
using PrilaDex.Handel.BusinessLayer.Entities;
using PrilaDex.Handel.Interfaces.Repositories;
using System.Collections.Generic;
using System.Linq;
using PrilaDex.Handel.Dal;


namespace PrilaDex.Handel.Dal.Repositories
{
    public class KsefAdditionalInfoChargeRepository : IKsefAdditionalInfoChargeRepository
    {
        private readonly ITradeDbContextFactory _tradeDbContextFactory;

        public KsefAdditionalInfoChargeRepository(ITradeDbContextFactory tradeDbContextFactory)
        {
            _tradeDbContextFactory = tradeDbContextFactory;
        }

        public List<KsefAdditionalInfoSettlementEntity> GetKsefAdditionalInfoChargesByKsefAdditionalInfoId(int ksefAdditionalInfoId)
        {
            using (var context = _tradeDbContextFactory.Create())
            {
                return context.KsefAdditionalInfoSettlements.Where(x => x.KsefAdditionalInfoId == ksefAdditionalInfoId && x.SettlementType == false).ToList();
            }
        }
    }
}
