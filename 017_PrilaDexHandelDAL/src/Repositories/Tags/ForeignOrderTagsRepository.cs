/*
 * Ties foreign order card index rows to the shared tag handling, passing owner "ForeignOrder",
 * schema "HM", table "ZO" and column "znacznik" to the base.
 */
using PrilaDex.App.Interfaces.BasUpdate;
using PrilaDex.Common.Business.Interfaces.Tags.Repositories;
using PrilaDex.Handel.Interfaces.DTO.Orders;

namespace PrilaDex.Handel.Dal.Repositories.Tags
{
    public class ForeignOrderTagsRepository : TagsRepositoryBase<ForeignOrderCardIndexDTO>
    {
        /// <summary>
        /// Uses the same table and column as OwnOrderTagsRepository; only the owner name differs.
        /// </summary>
        public ForeignOrderTagsRepository(
            ITradeDbContextFactory tradeDbContextFactory,
            ICachedTagsRepository tagRepository,
            IBasUpdateSubscription basUpdate)
            : base(tradeDbContextFactory, tagRepository, basUpdate, "ForeignOrder", "HM", "ZO", "znacznik")
        {
        }
    }
}
