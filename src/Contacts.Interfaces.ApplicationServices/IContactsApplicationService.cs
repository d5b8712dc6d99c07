using System.Collections.Generic;
using Contacts.BusinessLayer.Model;
using Contacts.BusinessLayer.DTOs;

namespace Contacts.Interfaces.ApplicationServices
{
    /// <summary>
    /// Contacts of the Contact Manager.
    /// </summary>
    public interface IContactsApplicationService
    {
        Contact GetById(int contactId);

        /// <summary>The contacts whose owner is the given user.</summary>
        List<Contact> GetMyContacts(int userId);

        List<ContactDTO> GetAllContactDtos();
    }
}
