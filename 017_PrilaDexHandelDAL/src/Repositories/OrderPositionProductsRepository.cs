/*
 * Reads order position products from the trade database, opening and disposing a new context on
 * each call, and returns either the first match for one position id or a finished list for several
 * ids.
 */
using System.Collections.Generic;
using System.Linq;
using PrilaDex.Handel.BusinessLayer.Entities;

namespace PrilaDex.Handel.Dal.Repositories
{
	public class OrderPositionProductsRepository : IOrderPositionProductsRepository
	{
		public OrderPositionProduct GetOrderPositionById(int orderPositionId)
		{
			using (var context = new TradeDbContext())
			{
				// Yields null when no row has this position id.
				return context.OrderPositionProducts.FirstOrDefault(p => p.OrderPositionId == orderPositionId);
			}
		}

		public IEnumerable<OrderPositionProduct> GetOrderPositionsById(IEnumerable<int> orderPositionIds)
		{
			using (var context = new TradeDbContext())
			{
				// A null id set returns null, not an empty list.
				if (orderPositionIds == null)
					return null;

				// ToList runs the query before the using block disposes the context.
				return context.OrderPositionProducts.Where(orderPositionProduct => orderPositionIds.Contains(orderPositionProduct.OrderPositionId)).ToList();
			}
		}
	}
}
