// Part of the trade business layer (PrilaDex.Handel.*) that no part of the first commit holds;
// written from its callers and from the Handel DAL mappings.
using PrilaDex.Handel.BusinessLayer.Entities.Prices;

namespace PrilaDex.Handel.BusinessLayer.Interfaces.Navigators
{
    public interface ISellingPriceTypesNavigator
    {
        /// <summary>The price type of the given id (017 SellingPriceTypesRepository: null when there is none).</summary>
        SellingPriceType GetById(int id);
    }
}
