using Contacts.BusinessLayer.Model;

namespace Contacts.Interfaces.ApplicationServices
{
    /// <summary>
    /// Classic offers.
    /// </summary>
    public interface IOfferApplicationService
    {
        /// <summary>The offer of the id; null when there is none.</summary>
        OfferEntity GetOfferById(int offerId);
    }
}
