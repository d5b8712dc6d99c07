namespace Contacts.Interfaces.Events
{
    /// <summary>Published when a contact is found removed, so open views of it can close.</summary>
    public class ContactRemovedEvent
    {
        public ContactRemovedEvent(int contactId)
        {
            ContactId = contactId;
        }

        public int ContactId { get; }
    }
}
