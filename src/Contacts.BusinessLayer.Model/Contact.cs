namespace Contacts.BusinessLayer.Model
{
    /// <summary>
    /// A contact of the Contact Manager (a person met, optionally of a contractor).
    /// </summary>
    public class Contact
    {
        public int ContactId { get; set; }

        /// <summary>The contractor the contact belongs to; null for a contact with no contractor.</summary>
        public int? ContractorId { get; set; }

        /// <summary>The user who looks after the contact.</summary>
        public int OwnerId { get; set; }

        public string FirstName { get; set; }

        public string LastName { get; set; }

        public string Email { get; set; }

        public string Phone { get; set; }
    }
}
