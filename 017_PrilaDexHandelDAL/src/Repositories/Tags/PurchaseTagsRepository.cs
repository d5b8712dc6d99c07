/*
 * Ties purchase card index rows to the shared tag handling, passing owner "PurchaseDocument",
 * schema "HM", table "DK" and column "znacznik" to the base.
 */
using PrilaDex.App.Interfaces.BasUpdate;
using PrilaDex.Common.Business.Interfaces.Tags.Repositories;
using PrilaDex.Forte.Handel.Purchase.Interfaces.DTO;

namespace PrilaDex.Handel.Dal.Repositories.Tags
{
    public class PurchaseTagsRepository : TagsRepositoryBase<PurchaseCardIndexDTO>
    {
        /// <summary>
        /// Uses the same table "DK" and column as SaleTagsRepository; only the owner name differs.
        /// </summary>
        public PurchaseTagsRepository(
            ITradeDbContextFactory tradeDbContextFactory,
            ICachedTagsRepository tagRepository,
            IBasUpdateSubscription basUpdate)
            : base(tradeDbContextFactory, tagRepository, basUpdate, "PurchaseDocument", "HM", "DK", "znacznik")
        {
        }
        
    }
}
