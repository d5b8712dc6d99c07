using System.Windows.Controls;
using Contacts.Interfaces.Plugins;

namespace Contacts.ViewLayer.ContactsDetails
{
    /// <summary>
    /// Tab "Oferty" of the contact details: The offers of the contact.
    /// </summary>
    public class ContactDetailsOffersView : UserControl, IContactViewPlugin
    {
        public string Header => "Oferty";

        public int? ContactId { get; set; }
    }
}
