using System;

namespace PrilaDex.Handel.Interfaces.Metadata.Services
{
    /// <summary>
    /// A plain stand-in for the trade program's quantity discounts (defined and kept by the host program that runs
    /// these parts inside it, which is not here; no file of the first commit reads or names them): no product has
    /// one, so a sale line's quantity change recalculates its ordinary discount.
    /// </summary>
    public class DiscountService : IDiscountService
    {
        public bool HasProductQuantityDiscount(int productId, DateTime operationDate) => false;
    }
}
