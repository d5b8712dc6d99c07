using PrilaDex.Handel.Interfaces.DTO;

namespace Contacts.BusinessLayer.DTOs.NewOffer
{
    /// <summary>
    /// An offer document (a row of the trade program's HM.OfferDocuments) as its form edits it.
    /// </summary>
    public interface IOfferDocumentDTO : IDocumentDTO
    {
        int? ContactId { get; set; }

        int? OfferStatusId { get; set; }

        /// <summary>The shortcut of the offer's currency.</summary>
        string Currency { get; set; }
    }
}
