/*
 * Maps contact persons onto Contact Manager contacts. Reads go through Query, which filters the
 * repository's IQueryable inside a WorkingContext and builds a list before the context is
 * disposed; ToDto or ToContact then shapes each contact. Writes fetch each contact by id, change
 * it and call Update one at a time. Contractor ids by name come from SQL on
 * SSCommon.STContractors, supervisor ids from FUsers.
 */
using System;
using System.Collections.Generic;
using System.Data.SqlClient;
using System.Linq;
using Contacts.Interfaces.Repositories;
using PrilaDex.Common.Application;
using PrilaDex.Common.Business.Interfaces.ContactPersons.DTO;
using PrilaDex.Common.Business.Interfaces.ContactPersons.Enums;
using PrilaDex.Common.SQL.DAL;
using Symfonia.Common.Defs;
using Symfonia.Common.Users;
using ContactManagerContact = Contacts.BusinessLayer.Model.Contact;

namespace PrilaDex.Common.Business.Interfaces.ContactPerson
{
    /// <summary>
    /// The contact persons are the contacts of the Contact Manager (its contacts repository): the
    /// contact's owner is its supervisor, its e-mail and phone its default contact details. Those
    /// contacts keep no activity (every one is active), no address and no company name, so the
    /// members that need them say so. A contractor is found by its name among the common
    /// contractors, a supervisor by the login of the user.
    /// </summary>
    public class ContactPersonRepository : IContactPersonRepository
    {
        /// <summary>
        /// The Contact Manager repository given by the constructor; every member except
        /// GetContractorId(string) and GetSupervisorId goes through it.
        /// </summary>
        private readonly IContactsRepository contactsRepository;

        public ContactPersonRepository(IContactsRepository contactsRepository)
        {
            this.contactsRepository = contactsRepository;
        }

        /// <summary>
        /// Ids that give no contact are skipped; an empty sequence changes nothing.
        /// </summary>
        public void SetSupervisor(IEnumerable<int> contactPersonIds, int supervisorId)
        {
            foreach (var contact in contactPersonIds.Select(contactsRepository.GetById).Where(c => c != null))
            {
                contact.OwnerId = supervisorId;
                contactsRepository.Update(contact);
            }
        }

        public void ChangeActivity(IEnumerable<int> contactPersonIds, bool isActive) => throw NotKept("aktywności");

        /// <summary>
        /// Always throws, naming the company name that this lookup would need.
        /// </summary>
        public int? HasOnlyOneContact(string firstname, string surname, string companyname) => throw NotKept("nazwy firmy");

        /// <summary>
        /// With several contractors of the same name, TOP 1 ORDER BY Id picks the lowest Id; a null
        /// name is matched as an empty string, and no match gives null.
        /// </summary>
        public int? GetContractorId(string name)
        {
            using (var db = new BaseDbContext())
                return db.Database.SqlQuery<int?>("SELECT TOP 1 Id FROM SSCommon.STContractors WHERE Name = @name ORDER BY Id", new SqlParameter("name", name ?? string.Empty)).FirstOrDefault();
        }

        /// <summary>
        /// Null when no contact has the id.
        /// </summary>
        public int? GetContractorId(int contactId) => contactsRepository.GetById(contactId)?.ContractorId;

        /// <summary>
        /// The lookup result is verified first; null when no user has the login.
        /// </summary>
        public int? GetSupervisorId(string loginName)
        {
            CResult.Verify(FUsers.GetUser(loginName, out IUser user));
            return user?.Id.IntId;
        }

        /// <summary>
        /// Same contractor filter as GetContactsWithContactorV2, but ToContact keeps only the
        /// names.
        /// </summary>
        public IEnumerable<Contact> GetContactsWithContactor(int contactorId) => Query(c => c.ContractorId == contactorId).Select(ToContact).ToList();

        public IEnumerable<ContractorContactPersonDTO> GetContactsWithContactorV2(int contactorId) => Query(c => c.ContractorId == contactorId).Select(ToDto).ToList();

        /// <summary>
        /// Only contacts both of the contractor and owned by userId.
        /// </summary>
        public IEnumerable<Contact> GetContactsWithContactorForUser(int contactorId, int userId)
            => Query(c => c.ContractorId == contactorId && c.OwnerId == userId).Select(ToContact).ToList();

        /// <summary>
        /// notRemoved is whatever Remove returns for the ids it did not remove.
        /// </summary>
        public void RemoveContacts(IEnumerable<int> contactIds, out IEnumerable<int> notRemoved) => notRemoved = contactsRepository.Remove(contactIds);

        /// <summary>
        /// Clears the names, e-mail and phone but keeps the record with its contractor and owner;
        /// false only when no contact has the id.
        /// </summary>
        public bool MakeContactAnonymous(int contactId)
        {
            var contact = contactsRepository.GetById(contactId);
            if (contact == null)
                return false;
            contact.FirstName = contact.LastName = contact.Email = contact.Phone = null;
            contactsRepository.Update(contact);
            return true;
        }

        /// <summary>
        /// An empty short DTO marks that the contact exists; null otherwise.
        /// </summary>
        public ContractorContactPersonShort GetContact(int contactId) => contactsRepository.GetById(contactId) == null ? null : new ContractorContactPersonShort();

        public IEnumerable<ContractorContactPersonDTO> GetContactDtos(IEnumerable<int> ids) => GetContactWithDetailsDtos(ids);

        public IEnumerable<ContractorContactPersonDTO> GetContactWithDetailsDtos(IEnumerable<int> ids)
        {
            // The ids are copied to a list so the sequence is enumerated once. Results follow the
            // query, not the id order; duplicate ids give one result and unknown ids are dropped.
            var list = ids.ToList();
            return Query(c => list.Contains(c.ContactId)).Select(ToDto).ToList();
        }

        public IEnumerable<Contact> GetContacts(IEnumerable<int> ids)
        {
            var list = ids.ToList();
            return Query(c => list.Contains(c.ContactId)).Select(ToContact).ToList();
        }

        public IEnumerable<ContractorContactPersonDTO> GetAllContactDtos() => Query(c => true).Select(ToDto).ToList();

        public ContractorContactPersonDTO GetContactWithContractor(int contactId)
        {
            var contact = contactsRepository.GetById(contactId);
            return contact == null ? null : ToDto(contact);
        }

        /// <summary>
        /// ToList runs the query while the WorkingContext is still open; the list outlives the
        /// context.
        /// </summary>
        private List<ContactManagerContact> Query(System.Linq.Expressions.Expression<Func<ContactManagerContact, bool>> where)
        {
            using (var workingContext = new WorkingContext())
                return contactsRepository.GetAllContactsIQueryable(workingContext).Where(where).ToList();
        }

        /// <summary>
        /// Only first name and surname are copied; Name stays null.
        /// </summary>
        private static Contact ToContact(ContactManagerContact c) => new Contact { FirstName = c.FirstName, Surname = c.LastName };

        private static ContractorContactPersonDTO ToDto(ContactManagerContact c)
        {
            // IsActive is always true and the address fields stay null, since the contacts keep
            // neither.
            var dto = new ContractorContactPersonDTO { Id = c.ContactId, IsActive = true, ContractorId = c.ContractorId, SupervisorId = c.OwnerId, FirstName = c.FirstName, SurName = c.LastName };
            // A null or empty e-mail or phone adds no detail; each present one becomes the default
            // of its kind, so a contact with e-mail "a@b" and no phone gets one default Email
            // detail.
            if (!string.IsNullOrEmpty(c.Email))
                dto.ContactDetails.Add(new ContractorContactDetailDTO { Type = ContactDetailType.Email, Content = c.Email, IsDefault = true });
            if (!string.IsNullOrEmpty(c.Phone))
                dto.ContactDetails.Add(new ContractorContactDetailDTO { Type = ContactDetailType.BusinessPhone, Content = c.Phone, IsDefault = true });
            return dto;
        }

        /// <summary>
        /// The message names the data the contacts do not keep.
        /// </summary>
        private static NotSupportedException NotKept(string what) =>
            new NotSupportedException($"Kontakty Menedżera kontaktów nie przechowują {what}.");
    }
}
