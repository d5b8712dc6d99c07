using Contacts.ApplicationLayer.Managers.Interfaces;

namespace Contacts.ApplicationLayer.Managers
{
    /// <summary>
    /// Builds the search query of the classic offers list.
    /// </summary>
    public class OfferSearchQueryBuilder : IOfferSearchQueryBuilder
    {
    }
}
