namespace Contacts.Interfaces.ApplicationServices
{
    /// <summary>
    /// Quantities of an offer's articles already ordered.
    /// </summary>
    public interface IOfferArticleQuantityCompletedService
    {
        /// <summary>The quantity of the offer's line already ordered (in the line's unit).</summary>
        decimal GetQuantityCompleted(int offerId, int offerArticleId, string unitOfMeasurement, int? articleId);
    }
}
