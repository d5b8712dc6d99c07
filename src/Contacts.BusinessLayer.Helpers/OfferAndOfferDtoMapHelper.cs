using Contacts.BusinessLayer.DTOs.NewOffer;
using Contacts.BusinessLayer.Model;

namespace Contacts.BusinessLayer.Helpers
{
    /// <summary>
    /// Maps offer documents to offers.
    /// </summary>
    public static class OfferAndOfferDtoMapHelper
    {
        /// <summary>The offer of the document's data, written into the offer given (a new one when null).</summary>
        public static OfferEntity MaptOfferDtoToOfferEntity(IOfferDocumentDTO dto, OfferEntity offer)
        {
            offer = offer ?? new OfferEntity();
            offer.Id = dto.Id;
            offer.ContractorId = dto.ContractorId;
            offer.ContactId = dto.ContactId;
            offer.OfferStatusId = dto.OfferStatusId;
            offer.Currency = dto.Currency;
            return offer;
        }
    }
}
