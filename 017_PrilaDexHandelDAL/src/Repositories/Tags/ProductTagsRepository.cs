/*
 * Ties product card index rows to the shared tag handling, passing owner "Product", schema "HM",
 * table "TW" and column "znacznik" to the base.
 */
using PrilaDex.App.Interfaces.BasUpdate;
using PrilaDex.Common.Business.Interfaces.Tags.Repositories;
using PrilaDex.Forte.Handel.Products.Interfaces.DTO;

namespace PrilaDex.Handel.Dal.Repositories.Tags
{
    public class ProductTagsRepository : TagsRepositoryBase<ProductCardIndexDTO>
    {
        /// <summary>
        /// All dependencies pass straight to TagsRepositoryBase; this class adds no members of its
        /// own.
        /// </summary>
        public ProductTagsRepository(
            ITradeDbContextFactory tradeDbContextFactory,
            ICachedTagsRepository tagRepository,
            IBasUpdateSubscription basUpdate)
            : base(tradeDbContextFactory, tagRepository, basUpdate, "Product", "HM", "TW", "znacznik")
        {
        }
    }
}
