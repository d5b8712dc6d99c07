/*
 * Builds messages for contacts that could not be deleted because offer documents refer to them. It
 * also asks the offer repository which contact ids are in use. Contacts are loaded through the
 * contact repository, and GetContactName chooses the name to show.
 */
using PrilaDex.Common.Business.Interfaces.ContactPerson;
using PrilaDex.Common.Business.Interfaces.ContactPersons.DTO;
using PrilaDex.Handel.Interfaces.Repositories.Offers;
using System.Collections.Generic;
using System.Linq;

namespace PrilaDex.Handel.Dal.Repositories
{
    public class ContactPersonOfferRepository : IContactsDocumentUseRepository
    {
        private readonly IOfferDocumentsRepository _offerRepository;
        private readonly IContactPersonRepository _contactsRepository;

        public ContactPersonOfferRepository(IOfferDocumentsRepository offerDocumentsRepository, IContactPersonRepository contactsRepository)
        {
            _offerRepository = offerDocumentsRepository;
            _contactsRepository = contactsRepository;
        }

        public string GetContactDeleteFailMessage(IEnumerable<int> notDeletedContactIds)
        {
            // An empty id list gives an empty message without querying contacts.
            if (!notDeletedContactIds.Any())
                return string.Empty;

            var notDeletedContacts = _contactsRepository.GetContacts(notDeletedContactIds).ToList();
            const string separator = ", ";
            // The singular or plural wording depends on how many ids were passed, not on how many
            // contacts were found. The plural form joins the names with ", ".
            return (notDeletedContactIds.Count() == 1)
                ? "Nie udało się usunąć kontaktu: " + GetContactName(notDeletedContacts[0]) + ". Dla kontaktu istnieją dokumenty ofert."
                : "Nie udało się usunąć kontaktów: " +
                  string.Join(separator, notDeletedContacts.Select(x => GetContactName(x)).ToList()) +
                  ". Dla kontaktów istnieją dokumenty ofert.";
        }

        public IEnumerable<string> GetContactDeleteFailMessages(IEnumerable<int> notDeletedContactIds)
        {
            // One message per contact found, so ids without a contact produce no message.
            return _contactsRepository.GetContacts(notDeletedContactIds).ToList().Select(c => "Nie udało się usunąć kontaktu: " + GetContactName(c) + ". Dla kontaktu istnieją dokumenty ofert.");
        }

        private string GetContactName(Contact contact)
        {
            // Trim removes the space left when one part is empty. If both parts are empty or
            // whitespace, the contact's Name is used instead.
            var contactFullName = (contact.FirstName + " " + contact.Surname).Trim();
            if (string.IsNullOrWhiteSpace(contactFullName))
                contactFullName = contact.Name;

            return contactFullName;
        }

        /// <summary>
        /// The offer repository decides which ids are in use.
        /// </summary>
        public IEnumerable<int> GetContactIdsUsedInDocuments(IEnumerable<int> contactIds)
        {
            return _offerRepository.GetContactIdsWithOffers(contactIds);
        }
    }
}
