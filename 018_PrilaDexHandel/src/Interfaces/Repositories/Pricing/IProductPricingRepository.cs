/*
 * Declares product pricing storage: pricing info for one or many products, saving selling and base
 * prices and a product's VAT rate, and per-product application locks.
 */
using PrilaDex.Common.Application;
using PrilaDex.Handel.BusinessLayer.Entities.Pricing;
using PrilaDex.Handel.Interfaces.DTO.Pricings;
using PrilaDex.Handel.Interfaces.Enums.DbLocks;
using System.Collections.Generic;
using DbLocks = PrilaDex.Handel.Interfaces.DTO.DbLocks;

namespace PrilaDex.Handel.Interfaces.Repositories.Pricing
{
    public interface IProductPricingRepository
    {
        /// <summary>
        /// When priceType is omitted it is 6, the same default as the single-product overload.
        /// </summary>
        List<ProductPricingInfo> GetProductPricingInfos(List<int> ids, short priceType = 6);

        ProductPricingInfo GetProductPricingInfo(int productId, short priceType = 6);

        void SaveSellingPrice(SellingPrice price);
        void SaveBasePrice(BasePrice price);
        void SetProductVatRate(int productId, int vatrateId);

        /// <summary>
        /// The returned lock is later passed, inside a collection, to ReleaseProductLocks with a
        /// working context; lockMode defaults to Exclusive.
        /// </summary>
        DbLocks.IAppLock GetProductLock(WorkingContext workingContext, int productId, LockModes lockMode = LockModes.Exclusive);

        void ReleaseProductLocks(WorkingContext workingContext, IEnumerable<DbLocks.IAppLock> appLocks);

        void RebuildProductsSellingPricesView();
    }
}
