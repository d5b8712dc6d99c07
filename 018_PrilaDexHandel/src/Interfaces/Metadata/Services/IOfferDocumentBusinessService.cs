/*
 * Sets an offer document's expiration date and moves it between buffer, issued and finished
 * status, with one method for each status.
 */
using PrilaDex.Handel.Interfaces.Metadata.DTO;

namespace PrilaDex.Handel.Interfaces.Metadata.Services
{
    public interface IOfferDocumentBusinessService
    {
        void SetExpirationDate(OfferDocument doc);

        void SetBufferStatusForDocument(OfferDocument doc);

        void SetIssuedStatusForDocument(OfferDocument doc);

        void SetFinishedStatusForDocument(OfferDocument doc);
    }
}
