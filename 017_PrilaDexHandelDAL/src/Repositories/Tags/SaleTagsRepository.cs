/*
 * Ties sale document list rows to the shared tag handling, passing owner "SaleDocument", schema
 * "HM", table "DK" and column "znacznik" to the base.
 */
using PrilaDex.App.Interfaces.BasUpdate;
using PrilaDex.Common.Business.Interfaces.Tags.Repositories;
using PrilaDex.Handel.BusinessLayer.DTO;

namespace PrilaDex.Handel.Dal.Repositories.Tags
{
    public class SaleTagsRepository : TagsRepositoryBase<SaleDocumentListDto>
    {
        /// <summary>
        /// Uses the same table "DK" and column as PurchaseTagsRepository; only the owner name
        /// differs.
        /// </summary>
        public SaleTagsRepository(
            ITradeDbContextFactory tradeDbContextFactory,
            ICachedTagsRepository tagRepository,
            IBasUpdateSubscription basUpdate)
            : base(tradeDbContextFactory, tagRepository, basUpdate, "SaleDocument", "HM", "DK", "znacznik")
        {
        }
    }
}
