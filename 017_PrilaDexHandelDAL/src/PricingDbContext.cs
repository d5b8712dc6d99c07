/*
 * Entity Framework context for pricing data: product pricing info, selling and base prices, price
 * types, settings, price lists with their product and contractor assignments and prices, and
 * notices. Database initialization is off, so the schema must already exist. The context can open
 * its own connection through the base class or run on a connection supplied by the caller.
 */
using System.Data.Entity;
using PrilaDex.Common.SQL.DAL;
using PrilaDex.Handel.BusinessLayer.Entities;
using PrilaDex.Handel.BusinessLayer.Entities.Pricing;
using PrilaDex.Handel.Dal.Mappings;
using PrilaDex.Handel.Dal.Mappings.Pricing.PriceLists;
using PrilaDex.Handel.Dal.Mappings.Pricing;
using PrilaDex.Handel.BusinessLayer.Entities.Pricing.PriceLists;

namespace PrilaDex.Handel.DAL
{
    public class PricingDbContext : UserDbContext
    {
        static PricingDbContext()
        {
            System.Data.Entity.Database.SetInitializer<PricingDbContext>(new NullDatabaseInitializer<PricingDbContext>());
        }

        public PricingDbContext()
            : base(null, null)
        {

        }


        /// <summary>
        /// Runs the context on a caller-supplied connection; the ownership flag is forwarded to the
        /// base class together with true.
        /// </summary>
        public PricingDbContext(System.Data.Common.DbConnection connection, bool contextOwnsConnection)
                : base(true, contextOwnsConnection, connection)
        {

        }





        protected override void OnModelCreating(DbModelBuilder modelBuilder)
        {
            // Called first so the mappings configured by UserDbContext are kept before the pricing
            // mappings are added.
            base.OnModelCreating(modelBuilder);

            #region Mapping
            modelBuilder.Configurations.Add(new ProductPricingInfoMap());
            modelBuilder.Configurations.Add(new SellingPriceMap());

            modelBuilder.Configurations.Add(new BasePriceMap());

            modelBuilder.Configurations.Add(new SellingPriceTypeMap());
            modelBuilder.Configurations.Add(new HmfSettingMap());


            // Price list header, its product and contractor assignments, its prices and its usage
            // info.
            modelBuilder.Configurations.Add(new PriceListMap());
            modelBuilder.Configurations.Add(new PriceListProductInfoMap());
            modelBuilder.Configurations.Add(new PriceListProductKindInfoMap());
            modelBuilder.Configurations.Add(new PriceListContractorInfoMap());
            modelBuilder.Configurations.Add(new PriceListContractorKindInfoMap());
            modelBuilder.Configurations.Add(new PriceListProductPriceMap());
            modelBuilder.Configurations.Add(new PriceListProductKindPriceMap());
            modelBuilder.Configurations.Add(new PriceListUseInfoMap());

            modelBuilder.Configurations.Add(new NoticeMap());
            #endregion
        }
    }
}
