/*
 * Each call returns a new pricing context, which the caller must dispose.
 */
using PrilaDex.Handel.DAL;

namespace PrilaDex.Handel.Dal
{
    public class PricingDbContextFactory: IPricingDbContextFactory
    {
        public PricingDbContext Create()
        {
            return new PricingDbContext();
        }
    }
}
