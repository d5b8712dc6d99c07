using System.Collections.Generic;
using System.Linq;
using PrilaDex.Subjects.Interfaces.TaxPayer.DTO;
using PrilaDex.Subjects.Interfaces.TaxPayer.Enums;

namespace PrilaDex.Subjects.Interfaces.Contractors.Services
{
    /// <summary>
    /// Stand-in for the shell's registry checks with their progress window (not here): the status
    /// of a contractor is asked of the registries' client; a bank account check, which only the
    /// KAS registry answers, says for each account that the registry is not here.
    /// </summary>
    public class ContractorChecksUIService : IContractorChecksUIService
    {
        private readonly IContractorsSynchronizationService contractorsSynchronizationService;

        public ContractorChecksUIService(IContractorsSynchronizationService contractorsSynchronizationService)
        {
            this.contractorsSynchronizationService = contractorsSynchronizationService;
        }

        public TaxPayerRegistryResponse<TaxPayerDataDTO> CheckContractorStatusInTaxPayerRegistry(string nip, int contractorId)
            => contractorsSynchronizationService.GetContractorDataFromTaxPayerRegistry(new TaxPayerId(TaxPayerIdType.NIP, nip), System.DateTime.Now);

        public IList<BankAccountCheckResponse> CheckContractorsBankAccountsInTaxPayersRegistry(List<KeyValuePair<int, string>> contractorAccounts)
            => contractorAccounts.Select(a => new BankAccountCheckResponse
            {
                IsError = true,
                ErrorMessage = ContractorsSynchronizationService.NotHere<TaxPayerDataDTO>("KAS").ErrorMessage
            }).ToList<BankAccountCheckResponse>();
    }
}
