namespace Contacts.BusinessLayer.Model
{
    /// <summary>
    /// An attachment of a classic offer.
    /// </summary>
    public class OfferAttachment
    {
    }
}
