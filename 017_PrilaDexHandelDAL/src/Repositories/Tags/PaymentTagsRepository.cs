/*
 * Ties payment card index rows to the shared tag handling, passing owner "Payment", schema "HM",
 * table "PN" and column "znacznik" to the base.
 */
using PrilaDex.App.Interfaces.BasUpdate;
using PrilaDex.Common.Business.Interfaces.Tags.Repositories;
using PrilaDex.Handel.Interfaces.DTO.Payments;

namespace PrilaDex.Handel.Dal.Repositories.Tags
{
    public class PaymentTagsRepository : TagsRepositoryBase<PaymentCardIndexDTO>
    {
        /// <summary>
        /// Dependencies pass through unchanged, and tag SQL runs through
        /// TagsRepositoryBase.ExecuteSQL.
        /// </summary>
        public PaymentTagsRepository(
            ITradeDbContextFactory tradeDbContextFactory,
            ICachedTagsRepository tagRepository,
            IBasUpdateSubscription basUpdate)
            : base(tradeDbContextFactory, tagRepository, basUpdate, "Payment", "HM", "PN", "znacznik")
        {
        }
    }
}
