using System.Windows.Controls;
using Contacts.Interfaces.Plugins;

namespace Contacts.ViewLayer.ContactsDetails
{
    /// <summary>
    /// Tab "Czynności" of the contact details: The activities of the contact.
    /// </summary>
    public class ContactDetailsActivitiesView : UserControl, IContactViewPlugin
    {
        public string Header => "Czynności";

        public int? ContactId { get; set; }
    }
}
