namespace Contacts.Interfaces.DTO
{
    /// <summary>
    /// A contact as the activity search gets it.
    /// </summary>
    public class ContactDTO
    {
        public int ContactId { get; set; }
    }
}
