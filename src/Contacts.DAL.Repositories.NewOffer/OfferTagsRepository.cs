using System.Collections.Generic;
using System.Linq;
using Contacts.Interfaces.DTO;
using PrilaDex.App.Interfaces.BasUpdate;
using PrilaDex.Common.Business.Interfaces.Tags.Repositories;
using PrilaDex.Common.Interfaces.CardIndex;
using PrilaDex.Handel.Dal;
using PrilaDex.Handel.Dal.Repositories.Tags;

namespace Contacts.DAL.Repositories.NewOffer
{
    /// <summary>
    /// Tags of the offer documents of the offers list: the trade program's offer tags (the "marker"
    /// column of HM.OfferDocuments, owner "Offer"), as the trade program's own offer tags repository keeps them.
    /// </summary>
    public class OfferTagsRepository : TagsRepositoryBase<OfferCardIndexDTO>, ICardIndexTagRepository<OfferCardIndexDTO>
    {
        public OfferTagsRepository(
            ITradeDbContextFactory tradeDbContextFactory,
            ICachedTagsRepository tagRepository,
            IBasUpdateSubscription basUpdate)
            : base(tradeDbContextFactory, tagRepository, basUpdate, "Offer", "HM", "OfferDocuments", "marker")
        {
        }

        public IEnumerable<CardIndexTag> Tags =>
            _tagRepository.Get(_owner).Select(t => new CardIndexTag { Id = t.Id, Name = t.Name, Description = t.Shortcut, IsActive = t.IsActive }).ToList();

        public void SetTag(int itemId, string tagName)
        {
            SetTags(new[] { itemId }, tagName);
        }

        public bool IsTagChangeAllowed()
        {
            return true;
        }
    }
}
