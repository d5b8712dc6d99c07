namespace Contacts.Interfaces.ApplicationServices
{
    /// <summary>
    /// Orders generated from offers.
    /// </summary>
    public interface IOrderService
    {
        /// <summary>The offer the order was generated from; 0 when none.</summary>
        int GetOfferId(int orderId);

        /// <summary>Whether an order was generated from the offer.</summary>
        bool HasOrders(int offerId);
    }
}
