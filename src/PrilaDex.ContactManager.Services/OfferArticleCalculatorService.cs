using Contacts.Interfaces.ApplicationServices;

namespace PrilaDex.ContactManager.Services
{
    /// <summary>
    /// Values of an offer's articles.
    /// </summary>
    public class OfferArticleCalculatorService : IOfferArticleCalculatorService
    {
    }
}
