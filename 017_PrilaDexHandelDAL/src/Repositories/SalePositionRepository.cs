/*
 * Reads sale position DTOs, creating a new context from the injected factory for each call and
 * disposing it before returning. Single lookups yield null when nothing matches. List lookups
 * return null, not an empty list, for a null id set or document id 0.
 */
using PrilaDex.Handel.BusinessLayer.DTO;
using PrilaDex.Handel.Interfaces.Repositories.Sales;
using System.Collections.Generic;
using System.Linq;

namespace PrilaDex.Handel.Dal.Repositories
{
    public class SalePositionRepository : ISalePositionRepository
    {
        private ITradeDbContextFactory tradeDbContextFactory;

        public SalePositionRepository(ITradeDbContextFactory tradeDbContextFactory)
        {
            this.tradeDbContextFactory = tradeDbContextFactory;
        }

        public SalePositionDTO GetSalePositionById(int salePositionId)
        {
            try
            {
                // Any exception from creating the context or running the query is caught below, so
                // the caller gets null just as for an unknown id.
                using (ITradeDbContext context = tradeDbContextFactory.Create())
                {
                    return context.SalePositionsDto.FirstOrDefault(x => x.Id == salePositionId);
                }
            }
            catch { }

            return null;
        }

        public IEnumerable<SalePositionDTO> GetSalePositionsById(IEnumerable<int> salePositionIds)
        {
            using (ITradeDbContext context = tradeDbContextFactory.Create())
            {
                if (salePositionIds == null) 
                {
                    return null;
                }
                // ToList runs the query while the context is still open; the deferred Where would
                // only be enumerated after disposal.
                return context.SalePositionsDto.Where(salePosition => salePositionIds.Contains(salePosition.Id)).ToList();
            }
        }

        public IEnumerable<SalePositionDTO> GetSalePositionsByDocumentId(int saleDocumentId)
        {
            using (ITradeDbContext context = tradeDbContextFactory.Create())
            {
                if (saleDocumentId == 0)
                {
                    return null;
                }
                // The Where filter keeps the ascending Ordinal order of the matching positions.
                return context.SalePositionsDto.OrderBy(salePosition => salePosition.Ordinal).Where(salePosition => saleDocumentId == salePosition.DocumentId).ToList();
            }
        }
    }
}
