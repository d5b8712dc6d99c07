namespace Contacts.Interfaces.Repositories
{
    /// <summary>
    /// History of the offers.
    /// </summary>
    public interface IOfferHistoryRepository
    {
    }
}
