using System.Linq;
using Contacts.DAL;
using Contacts.Interfaces.ApplicationServices;
using PrilaDex.Handel.Dal;

namespace PrilaDex.ContactManager.Services
{
    /// <summary>
    /// Quantities of an offer's articles already ordered: the quantities of the article (in the unit given) on the
    /// positions of the orders generated from the offer.
    /// </summary>
    public class OfferArticleQuantityCompletedService : IOfferArticleQuantityCompletedService
    {
        private readonly ITradeDbContextFactory tradeDbContextFactory;

        public OfferArticleQuantityCompletedService(ITradeDbContextFactory tradeDbContextFactory)
        {
            this.tradeDbContextFactory = tradeDbContextFactory;
        }

        public decimal GetQuantityCompleted(int offerId, int offerArticleId, string unitOfMeasurement, int? articleId)
        {
            // A line without a catalogue article is never on an order position.
            if (!articleId.HasValue)
                return 0;

            int[] orderIds;
            using (var context = new ContactsDbContext())
                orderIds = context.OfferOrders.Where(o => o.OfferId == offerId).Select(o => o.OrderId).ToArray();
            if (orderIds.Length == 0)
                return 0;

            using (var context = tradeDbContextFactory.Create())
                return context.OrderPositions
                    .Where(p => orderIds.Contains(p.DocumentId) && p.InventoryId == articleId.Value && p.UnitOfMeasurement == unitOfMeasurement)
                    .Select(p => (decimal?)p.Quantity).Sum() ?? 0;
        }
    }
}
