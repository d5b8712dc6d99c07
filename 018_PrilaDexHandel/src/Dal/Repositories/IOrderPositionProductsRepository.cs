/*
 * Declares lookup of order position products by a single id, or by a sequence of ids, which
 * returns a sequence.
 */
using PrilaDex.Common.Interfaces.Database;
using PrilaDex.Handel.BusinessLayer.Entities;
using System.Collections.Generic;

namespace PrilaDex.Handel.Dal.Repositories
{
    public interface IOrderPositionProductsRepository
    {
        OrderPositionProduct GetOrderPositionById(int orderPositionId);
        IEnumerable<OrderPositionProduct> GetOrderPositionsById(IEnumerable<int> orderPositionIds);
    }
}
