namespace Contacts.Interfaces.ApplicationServices
{
    /// <summary>
    /// Articles of the classic offers.
    /// </summary>
    public interface IOfferArticleService
    {
    }
}
