/*
 * Reads and removes classic offers in ContactsDbContext. The queryable lives in a context owned by
 * the working context, while GetById and Remove use their own short-lived contexts.
 */
using System.Collections.Generic;
using System.Linq;
using Contacts.BusinessLayer.Model;
using Contacts.Interfaces.Repositories;
using PrilaDex.Common.Application;

namespace Contacts.DAL.Repositories
{
    /// <summary>
    /// Classic offers, on the Contact Manager's data context.
    /// </summary>
    public class OfferRepository : IOfferRepository
    {
        public IQueryable<OfferEntity> GetAllOffersIQueryable(WorkingContext workingContext)
        {
            return workingContext.Resolve(() => new ContactsDbContext()).Offers;
        }

        public OfferEntity GetById(int offerId)
        {
            using (var context = new ContactsDbContext())
                return context.Offers.SingleOrDefault(o => o.Id == offerId);
        }

        public void Remove(IEnumerable<int> offerIds)
        {
            // The ids are materialized once so both queries below translate Contains into a SQL IN
            // list.
            var ids = offerIds.ToList();
            using (var context = new ContactsDbContext())
            {
                // Articles and their offers are marked together and committed by one SaveChanges;
                // ids that match nothing delete nothing.
                context.OfferArticles.RemoveRange(context.OfferArticles.Where(a => ids.Contains(a.OfferId)));
                context.Offers.RemoveRange(context.Offers.Where(o => ids.Contains(o.Id)));
                context.SaveChanges();
            }
        }
    }
}
