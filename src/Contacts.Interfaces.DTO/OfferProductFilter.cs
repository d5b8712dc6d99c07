namespace Contacts.Interfaces.DTO
{
    /// <summary>
    /// The article filter of the offers card index: only offers that hold the article are shown.
    /// <see cref="Empty"/> is the filter with no article.
    /// </summary>
    public class OfferProductFilter
    {
        public static readonly OfferProductFilter Empty = new OfferProductFilter();

        public int? ArticleId { get; set; }
    }
}
