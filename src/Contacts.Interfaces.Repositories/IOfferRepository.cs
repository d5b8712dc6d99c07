using System.Collections.Generic;
using System.Linq;
using Contacts.BusinessLayer.Model;
using PrilaDex.Common.Application;

namespace Contacts.Interfaces.Repositories
{
    /// <summary>
    /// Classic offers.
    /// </summary>
    public interface IOfferRepository
    {
        /// <summary>All offers, read through the data context of the unit of work.</summary>
        IQueryable<OfferEntity> GetAllOffersIQueryable(WorkingContext workingContext);

        OfferEntity GetById(int offerId);

        /// <summary>Removes the offers of the ids with their lines.</summary>
        void Remove(IEnumerable<int> offerIds);
    }
}
