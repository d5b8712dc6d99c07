using System.Collections.Generic;
using System.Windows.Controls;
using Contacts.ApplicationLayer.ApplicationServices;

namespace Contacts.ViewLayer.ContactsDetails
{
    /// <summary>
    /// The dialog that gives contacts another owner: the contacts and the new owner's user id.
    /// </summary>
    public class ChangeOwnerForContactsView : UserControl
    {
        private readonly ContactsApplicationService contactsService;

        public ChangeOwnerForContactsView(ContactsApplicationService contactsService)
        {
            this.contactsService = contactsService;
        }

        public List<int> ContactIds { get; private set; } = new List<int>();

        public int? NewOwnerId { get; set; }

        public void SetContactListByIds(List<int> contactIds)
        {
            ContactIds = contactIds;
        }

        /// <summary>Gives the contacts the chosen owner (nothing without one).</summary>
        public void Save()
        {
            if (NewOwnerId.HasValue)
                contactsService.ChangeOwner(ContactIds, NewOwnerId.Value);
        }
    }
}
