/*
 * Thin pass-through to the injected classic offers repository. It reads one OfferEntity by id and
 * removes offers by a sequence of ids, adding no checks of its own.
 */
using System.Collections.Generic;
using Contacts.BusinessLayer.Model;
using Contacts.Interfaces.ApplicationServices;
using Contacts.Interfaces.Repositories;

namespace Contacts.ApplicationLayer.ApplicationServices
{
    /// <summary>
    /// Classic offers, over the offers repository.
    /// </summary>
    public class OfferApplicationService : IOfferApplicationService
    {
        private readonly IOfferRepository offerRepository;

        public OfferApplicationService(IOfferRepository offerRepository)
        {
            this.offerRepository = offerRepository;
        }

        public OfferEntity GetOfferById(int offerId)
        {
            // Whatever the repository returns for an unknown id is passed straight to the caller.
            return offerRepository.GetById(offerId);
        }

        public void RemoveOffers(IEnumerable<int> offerIds)
        {
            offerRepository.Remove(offerIds);
        }
    }
}
