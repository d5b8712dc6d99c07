using Contacts.Interfaces.ApplicationServices;

namespace Contacts.ApplicationLayer.ApplicationServices
{
    /// <summary>
    /// Articles of the classic offers.
    /// </summary>
    public class OfferArticleService : IOfferArticleService
    {
    }
}
