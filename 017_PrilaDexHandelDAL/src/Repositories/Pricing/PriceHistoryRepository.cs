/*
 * Reads a product's or a price list's price history rows and runs a stored procedure that seeds
 * price history, with each call opening and disposing its own TradeDbContext.
 */
using System.Collections.Generic;
using System.Data.SqlClient;
using System.Linq;
using PrilaDex.Handel.BusinessLayer.Entities;
using PrilaDex.Handel.Interfaces.Repositories.Pricing;

namespace PrilaDex.Handel.Dal.Repositories.Pricing
{
    public class PriceHistoryRepository : IPriceHistoryRepository
    {
        public void PriceHistoryInitializing(int changedBy, int priceList, int priceType)
        {
            using (TradeDbContext context = new TradeDbContext())
            {
                // The three arguments go to HM.PriceHistoryInitializing as SQL parameters rather
                // than being spliced into the command text, and nothing is returned.
                context.Database.ExecuteSqlCommand("exec HM.PriceHistoryInitializing @ChangedBy, @PriceList, @PriceType",
                    new SqlParameter("ChangedBy", changedBy),
                    new SqlParameter("PriceList", priceList),
                    new SqlParameter("PriceType", priceType));
            }
        }

        public List<PriceHistoryEntity> GetProductPriceHistories(int productId)
        {
            using (TradeDbContext context = new TradeDbContext())
            {
                // Sorting by Date and then Time, both descending, puts the newest change first;
                // ToList runs the query while the context is still open, because the deferred
                // query could not execute after disposal.
                return context.PriceHistories
                    .Where((c) => c.ProductId == productId)
                    .OrderByDescending(p=>p.Date)
                    .ThenByDescending(p=>p.Time)
                    .ToList();
            }
        }

        public List<PriceHistoryEntity> GetPriceListPriceHistories(int priceListId)
        {
            using (TradeDbContext context = new TradeDbContext())
            {
                return context.PriceHistories
                    .Where((c) => c.PriceListId == priceListId)
                    .OrderByDescending(p => p.Date)
                    .ThenByDescending(p => p.Time)
                    .ToList();
            }
        }
    }
}
