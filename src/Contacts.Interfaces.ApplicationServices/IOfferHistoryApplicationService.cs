namespace Contacts.Interfaces.ApplicationServices
{
    /// <summary>
    /// History of the offers.
    /// </summary>
    public interface IOfferHistoryApplicationService
    {
    }
}
