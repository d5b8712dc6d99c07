/*
 * Reads and writes product pricing data. Each method opens its own PricingDbContext, except the
 * lock methods, which share a LockContext taken from the caller's WorkingContext. Reads use Entity
 * Framework sets. Writes call stored procedures in the HM schema. Selling prices are returned
 * padded so that each product has one entry per active selling price type, in type Id order. The
 * id of the logged-in user is cached and cleared when the user logs off.
 */
using System;
using System.Collections.Generic;
using System.Data.SqlClient;
using System.Linq;
using PrilaDex.Common.Application;
using PrilaDex.Handel.BusinessLayer.Entities.Pricing;
using PrilaDex.Handel.DAL;
using PrilaDex.Handel.Dal.Entities;
using PrilaDex.Handel.Interfaces;
using PrilaDex.Handel.Interfaces.DTO.DbLocks;
using PrilaDex.Handel.Interfaces.Enums;
using PrilaDex.Handel.Interfaces.Enums.DbLocks;
using PrilaDex.Handel.Interfaces.Repositories.Pricing;
using PrilaDex.Users.Interfaces.Services;

namespace PrilaDex.Handel.Dal.Repositories.Pricing
{
    public class ProductPricingInfoRepository : IProductPricingRepository
    {
        private readonly ILoginService _loginService;
        /// <summary>
        /// Cached id of the current user. It is null until first read and again after logoff.
        /// </summary>
        private int? _userId;

        public ProductPricingInfoRepository(ILoginService loginService)
        {
            _loginService = loginService;
            // Subscribing in the constructor ties the cache reset to the login service for the
            // lifetime of the repository.
            loginService.UserLoggedOff += LoginService_UserLoggedOff;
        }

        private void LoginService_UserLoggedOff(object sender, EventArgs e)
        {
            _userId = null;
        }

        /// <summary>
        /// Fills the cache from the login service on first read. It stays null while nobody is
        /// logged in.
        /// </summary>
        private int? UserId
        {
            get
            {
                if (_userId == null && _loginService.CurrentUser != null)
                {
                    _userId = _loginService.CurrentUser.Id;
                }

                return _userId;
            }
        }

        /// <summary>
        /// Loads pricing infos for the given product ids, with base and selling prices. Rows with
        /// TypeId 6 are skipped, and only the requested price type is kept. Each info's selling
        /// prices are then aligned with the active selling price types. Empty ids give an empty
        /// list.
        /// </summary>
        public List<ProductPricingInfo> GetProductPricingInfos(List<int> ids, short priceType = 6)
        {
            using (var dbContext = new PricingDbContext())
            {
                // Only active types are used, ordered by Id, and they set the slots each product's
                // list must fill.
                var sellingPriceTypes = dbContext.Set<SellingPriceType>().Where(t => t.IsActive).OrderBy(t => t.Id).ToList();

                var productPricingInfos = dbContext.Set<ProductPricingInfo>().Include("BasePrice").Include("SellingPrices")
                    .Where(i => ids.Contains(i.ProductId) && i.TypeId != 6 && i.PriceType == priceType).ToList();
                foreach (var ppi in productPricingInfos)
                {
                    if (ppi.SellingPrices == null)
                    {
                        ppi.SellingPrices = new List<SellingPrice>();
                    }

                    // Sorting by type Id lets the list be compared slot by slot with the active
                    // types.
                    ppi.SellingPrices = ppi.SellingPrices.OrderBy(s => s.Type.Id).ToList();
                    // Padding runs only when the counts differ.
                    if (sellingPriceTypes.Count != ppi.SellingPrices.Count)
                    {
                        for (int i = 0; i < sellingPriceTypes.Count; i++)
                        {
                            // A placeholder is inserted where a slot is missing or holds another
                            // type. Example: active types 1, 2, 3 and stored prices 1, 3. At i=1,
                            // slot 1 holds type 3 instead of 2, so a placeholder of type 2 goes in
                            // there, giving 1, 2, 3. At i=2, slot 2 holds type 3, which matches.
                            if (ppi.SellingPrices.Count <= i || ppi.SellingPrices[i].Type.Id != sellingPriceTypes[i].Id)
                            {
                                // Placeholders have zero values and no currency. They exist only
                                // in memory and are not saved here.
                                ppi.SellingPrices.Insert(i, new SellingPrice()
                                {
                                    ProductPricingInfo = ppi,
                                    ProductId = ppi.ProductId,
                                    IsConnectedWithBasePrice = false,
                                    Type = sellingPriceTypes[i],
                                    Currency = "",
                                    Margin = 0,
                                    MarkUp = 0,
                                    Value = 0,
                                });
                            }
                        }
                    }
                }

                return productPricingInfos;
            }
        }

        /// <summary>
        /// Writes one selling price through HM.SetSellingPrice. The user id is read directly from
        /// the login service, so a user must be logged in.
        /// </summary>
        public void SaveSellingPrice(SellingPrice price)
        {
            using (var dbContext = new PricingDbContext())
            {
                object[] spParams =
                {
                    new SqlParameter("@productId", price.ProductId),
                    new SqlParameter("@priceTypeId", price.Type.Id),
                    new SqlParameter("@value", price.Value),
                    new SqlParameter("@currency", price.Currency),
                    new SqlParameter("@margin", price.Margin),
                    new SqlParameter("@isConnectedWithBasePrice", price.IsConnectedWithBasePrice),
                    new SqlParameter("@userId", _loginService.CurrentUser.Id),
                };
                dbContext.Database.ExecuteSqlCommand(
                    "exec HM.SetSellingPrice @productId, @priceTypeId, @value, @currency, @margin, @isConnectedWithBasePrice, @userId",
                    spParams);
            }
        }

        /// <summary>
        /// Writes the base price through HM.SetBasePrice. The product id comes from the
        /// ProductPricingInfo navigation property, which must be set. The user id is sent as SQL
        /// NULL.
        /// </summary>
        public void SaveBasePrice(BasePrice price)
        {
            using (var dbContext = new PricingDbContext())
            {
                object[] spParams =
                {
                    new SqlParameter("@productId", price.ProductPricingInfo.ProductId),
                    new SqlParameter("@value", price.Value),
                    new SqlParameter("@currency", price.Currency),
                    new SqlParameter("@userId", DBNull.Value)
                };
                dbContext.Database.ExecuteSqlCommand("exec HM.SetBasePrice @productId, @value, @currency, @userId", spParams);
            }
        }

        /// <summary>
        /// Assigns a VAT rate to a product through HM.SetNewVatRateID.
        /// </summary>
        public void SetProductVatRate(int productId, int vatrateId)
        {
            using (var dbContext = new PricingDbContext())
            {
                object[] spParams =
                {
                    new SqlParameter("@productId", productId),
                    new SqlParameter("@vatrateId", vatrateId)
                };
                dbContext.Database.ExecuteSqlCommand("exec HM.SetNewVatRateID @productId,@vatrateId", spParams);
            }
        }

        /// <summary>
        /// Takes an application lock on table TW for the product, using the LockContext kept in the
        /// working context, so later calls with the same context reuse it. Returns null when the
        /// lock is not granted.
        /// </summary>
        public IAppLock GetProductLock(WorkingContext workingContext, int productId, LockModes lockMode = LockModes.Exclusive)
        {
            LockContext lockContext = workingContext.Resolve(() => new LockContext());
            
            if (lockContext.CreateAppLock(Tables.TW, productId, lockMode))
            {
                return new ProductLock(productId, 1, lockMode);
            }

            return null;
        }
        
        /// <summary>
        /// Releases only ProductLock instances. Other lock types in the sequence are skipped.
        /// </summary>
        public void ReleaseProductLocks(WorkingContext workingContext, IEnumerable<IAppLock> appLocks)
        {
            LockContext lockContext = workingContext.Resolve(() => new LockContext());

            foreach (IAppLock appLock in appLocks)
            {
                if (appLock is ProductLock)
                {
                    lockContext.ReleaseAppLock(appLock.ResourceType, appLock.ResourceId, appLock.LockMode);
                }
            }
        }

        /// <summary>
        /// Returns the first matching pricing info, or null if there is none. The filters are the
        /// same as in GetProductPricingInfos, but only BasePrice is loaded and selling prices are
        /// neither loaded nor padded.
        /// </summary>
        public ProductPricingInfo GetProductPricingInfo(int productId, short priceType = 6)
        {
            using (var dbContext = new PricingDbContext())
            {
                return dbContext.Set<ProductPricingInfo>().Include("BasePrice")
                    .FirstOrDefault(i => i.ProductId == productId && i.TypeId != 6 && i.PriceType == priceType);
            }
        }

        /// <summary>
        /// Runs the procedure HM.RebuildProductsSellingPricesView with no parameters.
        /// </summary>
        public void RebuildProductsSellingPricesView()
        {
            using (var dbContext = new PricingDbContext())
            {
                dbContext.Database.ExecuteSqlCommand("EXEC [HM].[RebuildProductsSellingPricesView]");
            }
        }
    }
}
