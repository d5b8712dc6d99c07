/*
 * Declares a single read that returns the price rounding options as a list.
 */
using PrilaDex.Handel.Core.Interfaces.DTO.Products;
using System.Collections.Generic;

namespace PrilaDex.Handel.Core.Interfaces.Repositories.Products
{
    public interface IPriceRoundingOptionsRepository
    {
        List<PriceRoundingOption> GetAll();
    }
}
