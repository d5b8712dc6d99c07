using Contacts.BusinessLayer.DTOs.NewOffer;

namespace Contacts.Interfaces.ApplicationServices.NewOffer
{
    /// <summary>
    /// Offer documents (the modern offers).
    /// </summary>
    public interface INewOfferService
    {
        /// <summary>The offer document of the id; null when there is none.</summary>
        IOfferDocumentDTO GetById(int offerId);

        /// <summary>Deletes the offer documents that the card index's SQL filter selects.</summary>
        void RemoveOffersFor(string sqlFilter);
    }
}
