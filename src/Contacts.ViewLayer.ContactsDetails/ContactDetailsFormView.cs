using System.Windows.Controls;
using Contacts.Interfaces.Plugins;

namespace Contacts.ViewLayer.ContactsDetails
{
    /// <summary>
    /// Tab "Podstawowe" of the contact details: The basic data of the contact.
    /// </summary>
    public class ContactDetailsFormView : UserControl, IContactViewPlugin
    {
        public string Header => "Podstawowe";

        public int? ContactId { get; set; }
    }
}
