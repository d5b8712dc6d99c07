namespace Contacts.Interfaces.ApplicationServices
{
    /// <summary>
    /// Currencies of the offers.
    /// </summary>
    public interface IOfferCurrencyDictionaryService
    {
    }
}
