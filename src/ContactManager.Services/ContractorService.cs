/*
 * Reads one contractor by id from the injected contractors repository and reduces it to a
 * ContractorDTO carrying only its id, shortcut and name.
 */
using Contacts.BusinessLayer.DTOs;
using Contacts.Interfaces.ApplicationServices;
using PrilaDex.Subjects.Interfaces.Contractors.Repositories;

namespace ContactManager.Services
{
    /// <summary>
    /// Contractors as the Contact Manager reads them, from the program's contractors repository.
    /// </summary>
    public class ContractorService : IContractorService
    {
        private readonly IContractorsRepository contractorsRepository;

        public ContractorService(IContractorsRepository contractorsRepository)
        {
            this.contractorsRepository = contractorsRepository;
        }

        public ContractorDTO GetById(int contractorId)
        {
            var contractor = contractorsRepository.GetContractor(contractorId);
            // When the repository returns null, this method returns null rather than an empty DTO,
            // so callers must check the result before use.
            return contractor == null ? null : new ContractorDTO { Id = contractor.Id, Shortcut = contractor.Shortcut, Name = contractor.Name };
        }
    }
}
