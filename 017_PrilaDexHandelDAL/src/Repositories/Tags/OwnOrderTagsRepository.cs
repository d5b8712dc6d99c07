/*
 * Ties own order card index rows to the shared tag handling, passing owner "OwnOrder", schema
 * "HM", table "ZO" and column "znacznik" to the base.
 */
using PrilaDex.App.Interfaces.BasUpdate;
using PrilaDex.Common.Business.Interfaces.Tags.Repositories;
using PrilaDex.Handel.Interfaces.DTO.Orders;

namespace PrilaDex.Handel.Dal.Repositories.Tags
{
    public class OwnOrderTagsRepository : TagsRepositoryBase<OwnOrderCardIndexDTO>
    {
        /// <summary>
        /// Uses the same table and column as ForeignOrderTagsRepository and is told apart only by
        /// the owner "OwnOrder".
        /// </summary>
        public OwnOrderTagsRepository(
            ITradeDbContextFactory tradeDbContextFactory,
            ICachedTagsRepository tagRepository,
            IBasUpdateSubscription basUpdate)
            : base(tradeDbContextFactory, tagRepository, basUpdate, "OwnOrder", "HM", "ZO", "znacznik")
        {
        }
    }
}
