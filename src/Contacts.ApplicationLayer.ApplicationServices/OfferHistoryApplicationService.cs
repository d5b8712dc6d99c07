using Contacts.Interfaces.ApplicationServices;

namespace Contacts.ApplicationLayer.ApplicationServices
{
    /// <summary>
    /// History of the offers.
    /// </summary>
    public class OfferHistoryApplicationService : IOfferHistoryApplicationService
    {
    }
}
