/*
 * Ties price list card index rows to the shared tag handling, passing owner "PricesList", schema
 * "HM", table "CK" and column "znacznik" to the base.
 */
using PrilaDex.App.Interfaces.BasUpdate;
using PrilaDex.Common.Business.Interfaces.Tags.Repositories;
using PrilaDex.Handel.Interfaces.DTO.PricesList;

namespace PrilaDex.Handel.Dal.Repositories.Tags
{
    public class PricesListTagsRepository : TagsRepositoryBase<PricesListCardIndexDTO>
    {
        /// <summary>
        /// All dependencies pass straight to TagsRepositoryBase; this class adds no members of its
        /// own.
        /// </summary>
        public PricesListTagsRepository(
            ITradeDbContextFactory tradeDbContextFactory,
            ICachedTagsRepository tagRepository,
            IBasUpdateSubscription basUpdate)
            : base(tradeDbContextFactory, tagRepository, basUpdate, "PricesList", "HM", "CK", "znacznik")
        {
        }
    }
}
