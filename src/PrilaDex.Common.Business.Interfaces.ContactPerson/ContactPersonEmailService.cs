using System.Collections.Generic;
using System.Linq;
using PrilaDex.Common.Business.Interfaces.ContactPersons.Enums;
using PrilaDex.Subjects.Interfaces.Contractors.Repositories;

namespace PrilaDex.Common.Business.Interfaces.ContactPerson
{
    /// <summary>
    /// The e-mail addresses of a contractor's contact persons (their default e-mail), after the
    /// contractor's own main address when asked, each once. The contacts keep no choice of the
    /// documents they receive, so every contact's address goes for each document type.
    /// </summary>
    public class ContactPersonEmailService : IContactPersonEmailService
    {
        private readonly IContactPersonRepository contactPersonRepository;
        private readonly IContractorsRepository contractorsRepository;

        public ContactPersonEmailService(IContactPersonRepository contactPersonRepository, IContractorsRepository contractorsRepository)
        {
            this.contactPersonRepository = contactPersonRepository;
            this.contractorsRepository = contractorsRepository;
        }

        public List<string> GetEmailListFromContractorId(int contractorId, ContactPersonDocumentTypes type, bool useAlsoMainEmailAddress)
        {
            var emails = new List<string>();
            if (useAlsoMainEmailAddress)
                emails.Add(contractorsRepository.GetContractor(contractorId)?.Contact?.Email);
            emails.AddRange(contactPersonRepository.GetContactsWithContactorV2(contractorId)
                .Where(p => p.IsActive)
                .Select(p => p.ContactDetails.FirstOrDefault(d => d.IsDefault && d.Type == ContactDetailType.Email)?.Content));
            return emails.Where(e => !string.IsNullOrWhiteSpace(e)).Select(e => e.Trim()).Distinct().ToList();
        }

        public string GetEmailsFromContractorId(int contractorId, ContactPersonDocumentTypes type, string spearator, bool useAlsoMainEmailAddress)
            => string.Join(spearator, GetEmailListFromContractorId(contractorId, type, useAlsoMainEmailAddress));
    }
}
