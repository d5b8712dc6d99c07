using Contacts.Interfaces.Repositories;

namespace Contacts.DAL.Repositories
{
    /// <summary>
    /// History of the offers.
    /// </summary>
    public class OfferHistoryRepository : IOfferHistoryRepository
    {
    }
}
