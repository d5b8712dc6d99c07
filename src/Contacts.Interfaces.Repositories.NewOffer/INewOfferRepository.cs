using System.Collections.Generic;
using PrilaDex.Handel.BusinessLayer.Entities;

namespace Contacts.Interfaces.Repositories.NewOffer
{
    /// <summary>
    /// Offer documents (the trade program's HM.OfferDocuments).
    /// </summary>
    public interface INewOfferRepository
    {
        OfferDocument GetById(int offerId);

        /// <summary>The ids of the offer documents that the SQL condition selects.</summary>
        List<int> GetIdsFor(string sqlFilter);

        /// <summary>Deletes the offer document; false when it could not be deleted (locked or issued).</summary>
        bool Delete(int offerId);
    }
}
