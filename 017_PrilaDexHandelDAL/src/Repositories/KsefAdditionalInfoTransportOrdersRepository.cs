/*
 * Returns all transport order rows linked to the given additional info id, from the
 * KsefAdditionalInfoTransportOrders set of a new trade database context. The filter runs on the
 * server, and ToList materialises the rows while the context is still alive. An id that matches
 * nothing gives an empty list.
 */
using PrilaDex.Handel.BusinessLayer.Entities;
using PrilaDex.Handel.Interfaces.Repositories;
using System.Collections.Generic;
using System.Linq;
using PrilaDex.Handel.Dal;


namespace PrilaDex.Handel.Dal.Repositories
{
    public class KsefAdditionalInfoTransportOrdersRepository : IKsefAdditionalInfoTransportOrdersRepository
    {
        private readonly ITradeDbContextFactory _tradeDbContextFactory;

        public KsefAdditionalInfoTransportOrdersRepository(ITradeDbContextFactory tradeDbContextFactory)
        {
            _tradeDbContextFactory = tradeDbContextFactory;
        }

        public List<KsefAdditionalInfoTransportOrdersEntity> GetAdditionalInfoTransportOrdersByKsefAdditionalInfoId(int ksefAdditionalInfoId)
        {
            using (var context = _tradeDbContextFactory.Create())
            {
                return context.KsefAdditionalInfoTransportOrders.Where(x => x.KsefAdditionalInfoId == ksefAdditionalInfoId).ToList();
            }
        }
    }
}
