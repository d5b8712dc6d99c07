namespace Contacts.BusinessLayer.DTOs
{
    /// <summary>
    /// A contact as the activity search gets it.
    /// </summary>
    public class ContactDTO
    {
        public int ContactId { get; set; }
    }
}
