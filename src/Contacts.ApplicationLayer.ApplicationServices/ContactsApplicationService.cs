/*
 * Serves contacts through the injected contacts repository: single reads by id, per-owner and full
 * lists, removal, owner changes and anonymisation. The list reads open a WorkingContext, query the
 * repository's IQueryable inside it and materialise the rows with ToList before the context is
 * disposed. Changes to single contacts are made on the fetched object and written back with
 * Update.
 */
using System.Collections.Generic;
using System.Linq;
using Contacts.BusinessLayer.DTOs;
using Contacts.BusinessLayer.Model;
using Contacts.Interfaces.ApplicationServices;
using Contacts.Interfaces.Repositories;
using PrilaDex.Common.Application;

namespace Contacts.ApplicationLayer.ApplicationServices
{
    /// <summary>
    /// Contacts of the Contact Manager, over the contacts repository.
    /// </summary>
    public class ContactsApplicationService : IContactsApplicationService
    {
        private readonly IContactsRepository contactsRepository;

        public ContactsApplicationService(IContactsRepository contactsRepository)
        {
            this.contactsRepository = contactsRepository;
        }

        public Contact GetById(int contactId)
        {
            return contactsRepository.GetById(contactId);
        }

        public List<Contact> GetMyContacts(int userId)
        {
            // ToList runs inside the using block, so the rows are read while the WorkingContext is
            // still open.
            using (var workingContext = new WorkingContext())
                return contactsRepository.GetAllContactsIQueryable(workingContext).Where(c => c.OwnerId == userId).ToList();
        }

        public List<ContactDTO> GetAllContactDtos()
        {
            // Only ContactId is projected, so each ContactDTO carries the id alone.
            using (var workingContext = new WorkingContext())
                return contactsRepository.GetAllContactsIQueryable(workingContext)
                    .Select(c => new ContactDTO { ContactId = c.ContactId }).ToList();
        }

        /// <summary>Removes the contacts; returns the ids of those that could not be removed.</summary>
        public List<int> RemoveContacts(IEnumerable<int> contactIds)
        {
            return contactsRepository.Remove(contactIds);
        }

        /// <summary>Gives the contacts the owner.</summary>
        public void ChangeOwner(IEnumerable<int> contactIds, int ownerId)
        {
            // Each id is looked up and updated on its own, and ids whose lookup returns null are
            // skipped without error. For ids {3, 7} where 7 is unknown, only contact 3 gets the
            // new owner.
            foreach (var contact in contactIds.Select(contactsRepository.GetById).Where(c => c != null))
            {
                contact.OwnerId = ownerId;
                contactsRepository.Update(contact);
            }
        }

        /// <summary>Clears the personal data of the contact; the contact stays with its contractor and owner.</summary>
        public void MakeContactAnonymous(int contactId)
        {
            // An unknown id leaves everything as it is.
            var contact = contactsRepository.GetById(contactId);
            if (contact == null)
                return;

            // The four personal fields are nulled on the fetched object first and then saved
            // together with a single Update call.
            contact.FirstName = null;
            contact.LastName = null;
            contact.Email = null;
            contact.Phone = null;
            contactsRepository.Update(contact);
        }
    }
}
