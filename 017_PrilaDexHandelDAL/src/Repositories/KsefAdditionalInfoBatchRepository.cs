/*
 * Returns every batch row whose KsefAdditionalInfoId matches the given id, read through a new
 * trade database context that is disposed after the call. ToList runs the query inside the using
 * block. An id with no rows gives an empty list.
 */
using PrilaDex.Handel.BusinessLayer.Entities;
using PrilaDex.Handel.Interfaces.Repositories;
using System.Collections.Generic;
using System.Linq;
using PrilaDex.Handel.Dal;


namespace PrilaDex.Handel.Dal.Repositories
{
    public class KsefAdditionalInfoBatchRepository : IKsefAdditionalInfoBatchRepository
    {
        private readonly ITradeDbContextFactory _tradeDbContextFactory;

        public KsefAdditionalInfoBatchRepository(ITradeDbContextFactory tradeDbContextFactory)
        {
            _tradeDbContextFactory = tradeDbContextFactory;
        }

        public List<KsefAdditionalInfoBatchEntity> GetAdditionalInfoBatchByKsefAdditionalInfoId(int ksefAdditionalInfoId)
        {
            using (var context = _tradeDbContextFactory.Create())
            {
                return context.KsefAdditionalInfoBatches.Where(x => x.KsefAdditionalInfoId == ksefAdditionalInfoId).ToList();
            }
        }
    }
}
