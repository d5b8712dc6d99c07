namespace Contacts.BusinessLayer.Model
{
    /// <summary>
    /// A classic offer of the Contact Manager (its header; the lines are OfferArticle rows of the same OfferId).
    /// </summary>
    public class OfferEntity
    {
        public int Id { get; set; }

        public int? ContractorId { get; set; }

        public int? ContactId { get; set; }

        public int? OfferStatusId { get; set; }

        public int? DepartmentId { get; set; }

        /// <summary>The shortcut of the offer's currency.</summary>
        public string Currency { get; set; }

        public int? CurrencyId { get; set; }
    }
}
