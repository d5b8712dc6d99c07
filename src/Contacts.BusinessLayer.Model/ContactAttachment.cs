namespace Contacts.BusinessLayer.Model
{
    /// <summary>
    /// An attachment of a contact.
    /// </summary>
    public class ContactAttachment
    {
    }
}
