/*
 * Lists a contractor's contacts and removes contacts, returning ids. Warnings are reported either
 * as one string or as separate strings.
 */
using System.Collections.Generic;

using PrilaDex.Common.Business.Interfaces.ContactPersons.DTO;

namespace PrilaDex.Common.Business.Interfaces.Services
{
    public interface IContractorContactPersonsService
    {
        IEnumerable<Contact> GetContactsWithContractor(int contractorId);

        IEnumerable<int> RemoveContacts(IEnumerable<int> contactIds, out string warning);

        IEnumerable<int> RemoveContacts(IEnumerable<int> contactIds, out IEnumerable<string> warnings);
        
    }
}
