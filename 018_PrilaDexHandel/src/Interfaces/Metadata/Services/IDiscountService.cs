/*
 * Reports whether a product has a quantity discount on a given operation date.
 */
using System;

namespace PrilaDex.Handel.Interfaces.Metadata.Services
{
    public interface IDiscountService
    {
        bool HasProductQuantityDiscount(int productId, DateTime operationDate);
    }
}
