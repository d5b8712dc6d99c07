using System.Collections.Generic;
using System.Linq;
using System.Windows.Controls;
using Contacts.BusinessLayer.Model;
using Contacts.Interfaces.ApplicationServices;
using Contacts.Interfaces.Plugins;

namespace Contacts.ViewLayer.ContactsDetails
{
    /// <summary>
    /// The contact details form: the contact's tabs (the registered IContactViewPlugin views).
    /// </summary>
    public class ContactDetailsMasterView : UserControl
    {
        private readonly IContactsApplicationService contactsService;
        private readonly List<IContactViewPlugin> tabs;

        public ContactDetailsMasterView(IContactsApplicationService contactsService, IEnumerable<IContactViewPlugin> tabs)
        {
            this.contactsService = contactsService;
            this.tabs = tabs.ToList();
            var tabControl = new TabControl();
            foreach (var tab in this.tabs)
                tabControl.Items.Add(new TabItem { Header = tab.Header, Content = tab });
            Content = tabControl;
        }

        /// <summary>The contact shown; null for a new contact.</summary>
        public Contact Contact { get; private set; }

        /// <summary>Shows the contact of the id; false when there is no such contact (it was removed).</summary>
        public bool SetContactId(int contactId)
        {
            Contact = contactsService.GetById(contactId);
            if (Contact == null)
                return false;

            SetTabsContact(contactId);
            return true;
        }

        public void SetNewContact()
        {
            Contact = new Contact();
            SetTabsContact(null);
        }

        private void SetTabsContact(int? contactId)
        {
            foreach (var tab in tabs)
                tab.ContactId = contactId;
        }
    }
}
