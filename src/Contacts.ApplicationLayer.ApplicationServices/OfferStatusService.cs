using Contacts.Interfaces.ApplicationServices;

namespace Contacts.ApplicationLayer.ApplicationServices
{
    /// <summary>
    /// Statuses of the offers.
    /// </summary>
    public class OfferStatusService : IOfferStatusService
    {
    }
}
