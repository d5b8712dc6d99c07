/*
 * Ties offer card index rows to the shared tag handling, passing owner "Offer", schema "HM", table
 * "OfferDocuments" and column "marker" to the base.
 */
using PrilaDex.App.Interfaces.BasUpdate;
using PrilaDex.Common.Business.Interfaces.Tags.Repositories;
using PrilaDex.Handel.Interfaces.DTO.Offer;

namespace PrilaDex.Handel.Dal.Repositories.Tags
{
    public class OfferTagsRepository : TagsRepositoryBase<HmOfferCardIndexDTO>
    {
        /// <summary>
        /// Unlike the other tag repositories here, it uses the column "marker" rather than
        /// "znacznik".
        /// </summary>
        public OfferTagsRepository(
            ITradeDbContextFactory tradeDbContextFactory,
            ICachedTagsRepository tagRepository,
            IBasUpdateSubscription basUpdate)
            : base(tradeDbContextFactory, tagRepository, basUpdate, "Offer", "HM", "OfferDocuments", "marker")
        {
            
        }
    }
}
