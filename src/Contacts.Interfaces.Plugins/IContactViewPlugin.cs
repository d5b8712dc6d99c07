namespace Contacts.Interfaces.Plugins
{
    /// <summary>
    /// A tab of the contact details form (the named registrations "Podstawowe", "Załączniki", "Czynności", "Oferty").
    /// </summary>
    public interface IContactViewPlugin
    {
        /// <summary>The contact the tab shows; null for a new contact.</summary>
        int? ContactId { get; set; }

        /// <summary>The header of the tab.</summary>
        string Header { get; }
    }
}
