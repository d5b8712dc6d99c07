using System.Windows.Controls;
using Contacts.Interfaces.Plugins;

namespace Contacts.ViewLayer.ContactsDetails
{
    /// <summary>
    /// Tab "Załączniki" of the contact details: The attachments of the contact.
    /// </summary>
    public class ContactDetailsAttachmentsView : UserControl, IContactViewPlugin
    {
        public string Header => "Załączniki";

        public int? ContactId { get; set; }
    }
}
