namespace Contacts.Interfaces.ApplicationServices
{
    /// <summary>
    /// Values of an offer's articles.
    /// </summary>
    public interface IOfferArticleCalculatorService
    {
    }
}
