/*
 * Ties inventory document card index rows to the shared tag handling, passing owner
 * "InventoryDocument", schema "HM", table "MG" and column "znacznik" to the base.
 */
using PrilaDex.App.Interfaces.BasUpdate;
using PrilaDex.Common.Business.Interfaces.Tags.Repositories;
using PrilaDex.Handel.Interfaces.DTO;

namespace PrilaDex.Handel.Dal.Repositories.Tags
{
    public class InventoryTagsRepository : TagsRepositoryBase<InventoryDocumentCardIndexDTO>
    {
        /// <summary>
        /// All dependencies pass straight to TagsRepositoryBase; this class adds no members of its
        /// own.
        /// </summary>
        public InventoryTagsRepository(
            ITradeDbContextFactory tradeDbContextFactory,
            ICachedTagsRepository tagRepository,
            IBasUpdateSubscription basUpdate)
            : base(tradeDbContextFactory, tagRepository, basUpdate, "InventoryDocument", "HM", "MG", "znacznik")
        {
        }
    }
}
