/*
 * Reads the single seller record from the trade database through a context that the injected
 * factory creates per call and that is disposed before returning.
 */
using PrilaDex.Handel.Interfaces.DTO;
using PrilaDex.Handel.Interfaces.Repositories;
using System.Linq;

namespace PrilaDex.Handel.Dal.Repositories
{
    public class ContractorJstSellerRepository : IContractorJstSellerRepository
    {
        private readonly ITradeDbContextFactory _tradeDbContextFactory;

        public ContractorJstSellerRepository(ITradeDbContextFactory tradeDbContextFactory)
        {
            _tradeDbContextFactory = tradeDbContextFactory;
        }

        public JstSellerEntity GetJstSeller()
        {
            using (var tradeDbContext = _tradeDbContextFactory.Create())
            {
                // Returns whichever row the query yields first, or null when the table is empty,
                // since no ordering is applied.
                return tradeDbContext.JstSellers.FirstOrDefault();
            }
        }
    }
}
