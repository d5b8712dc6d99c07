/*
 * Starts a new offer document, optionally tied to a contact, a contractor or both.
 */
namespace PrilaDex.Handel.Interfaces.Services.Offers
{
    public interface IContactOfferService
    {
        void CreateNewOfferDocument(int? contactId = null, int? contractorId = null);
    }
}
