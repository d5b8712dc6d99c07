namespace Contacts.BusinessLayer.DTOs
{
    /// <summary>
    /// An offer on a contact's offers tab.
    /// </summary>
    public class OfferGroupedByContactDTO
    {
    }
}
