/*
 * Hands out PricingDbContext instances through Create, keeping their construction out of callers.
 */
using PrilaDex.Handel.DAL;

namespace PrilaDex.Handel.Dal
{
    public interface IPricingDbContextFactory
    {
        PricingDbContext Create();
    }
}
