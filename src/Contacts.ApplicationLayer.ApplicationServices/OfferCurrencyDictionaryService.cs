using Contacts.Interfaces.ApplicationServices;

namespace Contacts.ApplicationLayer.ApplicationServices
{
    /// <summary>
    /// Currencies of the offers.
    /// </summary>
    public class OfferCurrencyDictionaryService : IOfferCurrencyDictionaryService
    {
    }
}
