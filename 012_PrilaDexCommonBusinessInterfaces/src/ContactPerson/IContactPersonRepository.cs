/*
 * Data access for contact persons. It covers batch edits of supervisor and active state, lookups
 * of contractor and supervisor ids, reads of contacts as Contact or DTO shapes, and removal and
 * anonymization.
 */
using System.Collections.Generic;

using PrilaDex.Common.Business.Interfaces.ContactPersons.DTO;

namespace PrilaDex.Common.Business.Interfaces.ContactPerson
{
    public interface IContactPersonRepository
    {
        void SetSupervisor(IEnumerable<int> contactPersonIds, int supervisorId);

        void ChangeActivity(IEnumerable<int> contactPersonIds, bool isActive);

        /// <summary>
        /// Returns an id or null, so the caller has to handle the case where no id is found.
        /// </summary>
        int? HasOnlyOneContact(string firstname, string surname, string companyname);

        /// <summary>
        /// Two overloads find a contractor id, one by name and one by contact id, and both may
        /// return null.
        /// </summary>
        int? GetContractorId(string name);

        int? GetContractorId(int contactId);

        int? GetSupervisorId(string loginName);

        IEnumerable<Contact> GetContactsWithContactor(int contactorId);

        /// <summary>
        /// The V2 variant returns ContractorContactPersonDTO instead of Contact.
        /// </summary>
        IEnumerable<ContractorContactPersonDTO> GetContactsWithContactorV2(int contactorId);

        IEnumerable<Contact> GetContactsWithContactorForUser(int contactorId, int userId);

        /// <summary>
        /// Ids that could not be removed come back through the out parameter, since the method
        /// returns nothing.
        /// </summary>
        void RemoveContacts(IEnumerable<int> contactIds, out IEnumerable<int> notRemoved);

        bool MakeContactAnonymous(int contactId);

        ContractorContactPersonShort GetContact(int contactId);

        IEnumerable<ContractorContactPersonDTO> GetContactDtos(IEnumerable<int> ids);

        IEnumerable<ContractorContactPersonDTO> GetContactWithDetailsDtos(IEnumerable<int> ids);

        IEnumerable<Contact> GetContacts(IEnumerable<int> ids);

        IEnumerable<ContractorContactPersonDTO> GetAllContactDtos();

        ContractorContactPersonDTO GetContactWithContractor(int contactId);

    }
}
