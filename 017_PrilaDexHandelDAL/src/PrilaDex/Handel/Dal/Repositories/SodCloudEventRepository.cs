/*
 * Appends one SodCloudEvent row per call in its own context and saves it immediately, with no
 * checks on the argument before the insert.
 */
using PrilaDex.Handel.BusinessLayer.Entities;
using PrilaDex.Handel.Interfaces.Repositories;

namespace PrilaDex.Handel.Dal.Repositories
{
    public class SodCloudEventRepository : ISodCloudEventRepository
    {
        public void AddSodCloudEvent(SodCloudEvent sodCloudEvent)
        {
            using (var context = new TradeDbContext())
            {
                context.SodCloudEvents.Add(sodCloudEvent);
                // SaveChanges runs before disposal; without it, the added event would be
                // discarded.
                context.SaveChanges();
            }
            
        }
    }
}
