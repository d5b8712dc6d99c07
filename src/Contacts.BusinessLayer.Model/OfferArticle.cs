/*
 * Data holder for one offer line with no logic of its own. Every amount is a separately settable
 * decimal, so nothing in this class keeps quantity, prices, discount and values consistent with
 * each other.
 */
using System;

namespace Contacts.BusinessLayer.Model
{
    /// <summary>
    /// A line of an offer (table CM.OfferArticles): the article (from the catalogue, or a
    /// non-catalogue name), its quantity, prices, discount and values.
    /// </summary>
    public class OfferArticle
    {
        public int Id { get; set; }
        /// <summary>
        /// Refers to the Id of the OfferEntity header the line belongs to.
        /// </summary>
        public int OfferId { get; set; }
        /// <summary>
        /// ArticleId is nullable so that a line can exist without a catalogue article.
        /// IsFromCatalog and NonCatalogArticleName are independent fields, so whoever writes them
        /// keeps them in agreement.
        /// </summary>
        public int? ArticleId { get; set; }
        public string ArticleCode { get; set; }
        public string ArticleName { get; set; }
        public string ProductDescription { get; set; }
        public string NonCatalogArticleName { get; set; }
        public bool IsFromCatalog { get; set; }
        public string UnitOfMeasurement { get; set; }
        public int? VatRateId { get; set; }
        public decimal Quantity { get; set; }
        public int? PriceType { get; set; }
        public decimal StartPrice { get; set; }
        public decimal PriceListPrice { get; set; }
        public decimal Price { get; set; }
        public bool IsCustomDiscount { get; set; }
        public decimal DiscountAmount { get; set; }
        public decimal DiscountPercent { get; set; }
        public decimal ValueBeforDiscount { get; set; }
        public decimal ValueAfterDiscount { get; set; }
        public decimal ValueNet { get; set; }
        public decimal ValueGross { get; set; }
        public decimal ValueVAT { get; set; }
        /// <summary>
        /// Nothing in this class keeps ordinal numbers unique among an offer's lines.
        /// </summary>
        public int OrdinalNumber { get; set; }
        public DateTime? PlannedCompletionDate { get; set; }
    }
}
