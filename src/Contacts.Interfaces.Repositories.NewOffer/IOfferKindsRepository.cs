using Contacts.BusinessLayer.Model;
using PrilaDex.Common.Interfaces;

namespace Contacts.Interfaces.Repositories.NewOffer
{
    /// <summary>
    /// Kinds of the offer documents.
    /// </summary>
    public interface IOfferKindsRepository : ICardIndexKindRepository<OfferKind>
    {
    }
}
