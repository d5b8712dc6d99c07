using System;

namespace PrilaDex.Handel.Interfaces.Metadata.Services
{
    /// <summary>
    /// Stand-in for the trade program's quantity discounts (defined and kept by the host program that runs
    /// these parts inside it, which is not here; no file of the first commit reads them): asking says so.
    /// </summary>
    public class DiscountService : IDiscountService
    {
        public bool HasProductQuantityDiscount(int productId, DateTime operationDate) =>
            throw new NotSupportedException("Rabaty ilościowe towarów określa program handlowy, którego tu nie ma.");
    }
}
