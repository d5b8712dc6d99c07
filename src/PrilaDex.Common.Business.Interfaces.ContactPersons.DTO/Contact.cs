namespace PrilaDex.Common.Business.Interfaces.ContactPersons.DTO
{
    /// <summary>
    /// A contact: a person (first name and surname) or a named entry.
    /// </summary>
    public class Contact
    {
        public string Name { get; set; }

        public string FirstName { get; set; }

        public string Surname { get; set; }
    }
}
