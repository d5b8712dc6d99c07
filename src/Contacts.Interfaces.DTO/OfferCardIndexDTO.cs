namespace Contacts.Interfaces.DTO
{
    /// <summary>
    /// Row of the offers card index (view OffersCardIndexView); the grid's columns come from the
    /// view's description, so only the key is declared here.
    /// </summary>
    public class OfferCardIndexDTO
    {
        public int Id { get; set; }
    }
}
