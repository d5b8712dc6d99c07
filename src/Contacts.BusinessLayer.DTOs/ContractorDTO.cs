namespace Contacts.BusinessLayer.DTOs
{
    /// <summary>
    /// A contractor as the Contact Manager reads it.
    /// </summary>
    public class ContractorDTO
    {
        public int Id { get; set; }

        public string Shortcut { get; set; }

        public string Name { get; set; }
    }
}
