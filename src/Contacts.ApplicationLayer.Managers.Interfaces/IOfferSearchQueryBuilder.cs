namespace Contacts.ApplicationLayer.Managers.Interfaces
{
    /// <summary>
    /// Builds the search query of the classic offers list.
    /// </summary>
    public interface IOfferSearchQueryBuilder
    {
    }
}
