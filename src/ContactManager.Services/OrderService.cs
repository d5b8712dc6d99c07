/*
 * Answers questions about offer-to-order links from the OfferOrders table, opening a new
 * ContactsDbContext for each call and disposing it once the answer has been read.
 */
using System.Linq;
using Contacts.DAL;
using Contacts.Interfaces.ApplicationServices;

namespace ContactManager.Services
{
    /// <summary>
    /// Orders generated from offers, from the offers' order links.
    /// </summary>
    public class OrderService : IOrderService
    {
        public int GetOfferId(int orderId)
        {
            using (var context = new ContactsDbContext())
                return context.OfferOrders.Where(o => o.OrderId == orderId).Select(o => o.OfferId).FirstOrDefault();
        }

        public bool HasOrders(int offerId)
        {
            using (var context = new ContactsDbContext())
                return context.OfferOrders.Any(o => o.OfferId == offerId);
        }
    }
}
