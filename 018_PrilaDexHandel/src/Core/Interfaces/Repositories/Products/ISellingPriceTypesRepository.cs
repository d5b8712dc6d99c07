/*
 * Extends the selling price types navigator with saving, deleting by id and listing the active
 * types.
 */
using PrilaDex.Handel.BusinessLayer.Entities.Prices;
using PrilaDex.Handel.BusinessLayer.Interfaces.Navigators;
using System.Collections.Generic;

namespace PrilaDex.Handel.Core.Interfaces.Repositories.Products
{
    public interface ISellingPriceTypesRepository : ISellingPriceTypesNavigator
    {
        void Save(SellingPriceType code);
        void Delete(int id);
        IEnumerable<SellingPriceType> GetActiveSellingPriceTypes();
    }
}
