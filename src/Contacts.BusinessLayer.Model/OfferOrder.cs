namespace Contacts.BusinessLayer.Model
{
    /// <summary>
    /// An order generated from an offer: the link of the offer to the trade program's order.
    /// </summary>
    public class OfferOrder
    {
        public int Id { get; set; }

        public int OfferId { get; set; }

        public int OrderId { get; set; }
    }
}
