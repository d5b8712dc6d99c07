/*
 * Serves selling price types from an in-memory cache. The cache is filled by one query that loads
 * all types in a fresh PricingDbContext, and the lookup methods filter that cached list. Two
 * members go to the database directly: GetQueryable, through a context shared with the caller's
 * WorkingContext, and IsIndividualSelingPriceForContractorActive, through a raw SQL check.
 */
using System.Collections.Generic;
using System.Data.Entity;
using System.Linq;
using PrilaDex.App.Interfaces.BasUpdate;
using PrilaDex.Common.Application;
using PrilaDex.Handel.BusinessLayer.Entities.Pricing;
using PrilaDex.Handel.DAL;
using PrilaDex.Handel.Interfaces;
using PrilaDex.Handel.Interfaces.Repositories.Pricing;
using PrilaDex.Users.Interfaces.Services;

namespace PrilaDex.Handel.Dal.Repositories.Pricing
{
    public class SellingPriceTypesRepository : ISellingPriceTypesRepository
    {
        /// <summary>
        /// Holds every selling price type, active or not. Lookups below filter the cached Values
        /// instead of querying.
        /// </summary>
        private readonly RepositoryCache<SellingPriceType> cachedSellingPriceTypes;
        
        public SellingPriceTypesRepository(ILoginService loginService, BasUpdateHelper basUpdateHelper)
        {
            // The cache is built with the login and update helpers, is set to clear on user
            // logoff, and lists table "TC" as tracked. CachingFunc materializes the list before
            // its context is disposed.
            cachedSellingPriceTypes = new RepositoryCache<SellingPriceType>(loginService, basUpdateHelper)
            {
                CachingFunc = () =>
                {
                    using (var dbContext = new PricingDbContext())
                    {
                        return dbContext.Set<SellingPriceType>().ToList();
                    }
                },
                ClearOnUserLogOff = true,
                TrackedTables = new List<RepositoryCache<SellingPriceType>.TrackedTable>
                {
                    new RepositoryCache<SellingPriceType>.TrackedTable("TC")
                }
            };
        }

        public SellingPriceType GetById(int id)
        {
          // Find is the List method and returns null when no type has the id.
          return cachedSellingPriceTypes.Values.Find(spt => spt.Id == id);
        }

        public SellingPriceType GetBySymbol(string symbol)
        {
            return cachedSellingPriceTypes.Values.FirstOrDefault(spt => spt.Symbol == symbol);
        }

        public List<SellingPriceType> GetActiveSelingPriceTypes()
        {
            // Ordering by Id matches the slot order that the pricing info repository uses when
            // padding selling prices.
            return cachedSellingPriceTypes.Values.Where(spt => spt.IsActive).OrderBy(spt => spt.Id).ToList();
        }

        public List<SellingPriceType> GetCardIndexSelingPriceTypes()
        {
            return cachedSellingPriceTypes.Values.Where(spt => spt.IsActive && spt.IsCardIndex).OrderBy(spt => spt.Id).ToList();
        }
        
        /// <summary>
        /// The context is resolved from the working context and is not disposed here, so the query
        /// stays usable for as long as that context lives. AsNoTracking keeps the returned types
        /// out of change tracking.
        /// </summary>
        public IQueryable<SellingPriceType> GetQueryable(WorkingContext workigContext)
        {
            PricingDbContext dbContext = workigContext.Resolve(() => new PricingDbContext());
            return dbContext.Set<SellingPriceType>().AsNoTracking();
        }

        /// <summary>
        /// Returns true when the raw query finds at least one row for the contractor and product,
        /// and false otherwise.
        /// </summary>
        public bool IsIndividualSelingPriceForContractorActive(int ContractorId, int ProductId)
        {
            bool result = false;
            using (var dbContext = new PricingDbContext())
            {
                var exec = dbContext.Database.SqlQuery<int>(
                    "select id FROM HM.cn where typ = 5 and idpd = @contractorId and idpm = @productId and aktywna > 0 and IsNull(waluta, '') <> '%' and subtyp = 3",
                    new System.Data.SqlClient.SqlParameter("contractorId", ContractorId),
                    new System.Data.SqlClient.SqlParameter("productId", ProductId)).ToList();
                if (exec.Count > 0)
                {
                    result = true;
                }
            }
            return result;
        }
        
    }
}
