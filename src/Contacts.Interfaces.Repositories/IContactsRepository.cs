using System.Collections.Generic;
using System.Linq;
using Contacts.BusinessLayer.Model;
using PrilaDex.Common.Application;

namespace Contacts.Interfaces.Repositories
{
    /// <summary>
    /// Contacts.
    /// </summary>
    public interface IContactsRepository
    {
        /// <summary>All contacts, read through the data context of the unit of work.</summary>
        IQueryable<Contact> GetAllContactsIQueryable(WorkingContext workingContext);

        Contact GetById(int contactId);

        /// <summary>Removes the contacts of the ids; returns the ids of those that could not be removed.</summary>
        List<int> Remove(IEnumerable<int> contactIds);

        void Update(Contact contact);
    }
}
