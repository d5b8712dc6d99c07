/*
 * Reads offer documents from the injected repository as IOfferDocumentDTO objects, and deletes
 * every offer document that the repository matches to a filter string.
 */
using Contacts.BusinessLayer.DTOs.NewOffer;
using Contacts.Interfaces.ApplicationServices.NewOffer;
using Contacts.Interfaces.Repositories.NewOffer;

namespace Contacts.ApplicationLayer.ApplicationServices.NewOffer
{
    /// <summary>
    /// Offer documents (the modern offers), over the offer documents repository.
    /// </summary>
    public class NewOfferService : INewOfferService
    {
        private readonly INewOfferRepository newOfferRepository;

        public NewOfferService(INewOfferRepository newOfferRepository)
        {
            this.newOfferRepository = newOfferRepository;
        }

        public IOfferDocumentDTO GetById(int offerId)
        {
            var offer = newOfferRepository.GetById(offerId);
            if (offer == null)
                return null;

            // Only id, kind, catalogue, contact, status and numeration code are filled. The
            // repository's DocumentNumerationShortcut goes into DocumentNumerationCode, and every
            // other DTO property keeps its default.
            return new OfferDocumentDTO
            {
                Id = offer.Id,
                KindId = offer.KindId,
                CatalogId = offer.CatalogId,
                ContactId = offer.ContactId,
                OfferStatusId = offer.OfferStatusId,
                DocumentNumerationCode = offer.DocumentNumerationShortcut
            };
        }

        public void RemoveOffersFor(string sqlFilter)
        {
            // The filter string goes to the repository unchanged, and each matched id gets its own
            // Delete call. An empty match deletes nothing.
            foreach (var offerId in newOfferRepository.GetIdsFor(sqlFilter))
                newOfferRepository.Delete(offerId);
        }
    }
}
