namespace Contacts.Interfaces.Events
{
    /// <summary>Published when an offer is removed, so open views of it can close.</summary>
    public class OfferRemovedEvent
    {
        public OfferRemovedEvent(int offerId)
        {
            OfferId = offerId;
        }

        public int OfferId { get; }
    }
}
