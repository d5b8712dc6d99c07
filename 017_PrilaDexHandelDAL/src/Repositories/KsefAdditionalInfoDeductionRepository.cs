/*
 * Returns the settlement rows of one KSeF additional-info record whose SettlementType flag is
 * true, using a context that is created and disposed within the call.
 */
using PrilaDex.Handel.BusinessLayer.Entities;
using PrilaDex.Handel.Dal;
using PrilaDex.Handel.Interfaces.Repositories;
using System.Collections.Generic;
using System.Linq;

namespace PrilaDex.Handel.Dal.Repositories
{
    public class KsefAdditionalInfoDeductionRepository : IKsefAdditionalInfoDeductionRepository
    {
        private readonly ITradeDbContextFactory _tradeDbContextFactory;

        public KsefAdditionalInfoDeductionRepository(ITradeDbContextFactory tradeDbContextFactory)
        {
            _tradeDbContextFactory = tradeDbContextFactory;
        }

        public List<KsefAdditionalInfoSettlementEntity> GetKsefAdditionalInfoDeductionsByKsefAdditionalInfoId(int ksefAdditionalInfoId)
        {
            using (var tradeDbContext = _tradeDbContextFactory.Create())
            {
                // Rows with SettlementType false are left out. The list is filled before the
                // context is disposed and is empty when nothing matches.
                return tradeDbContext.KsefAdditionalInfoSettlements.Where(x => x.KsefAdditionalInfoId == ksefAdditionalInfoId && x.SettlementType == true).ToList();
            }
        }
    }
}
