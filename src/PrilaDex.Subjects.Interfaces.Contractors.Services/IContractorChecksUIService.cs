using System.Collections.Generic;
using PrilaDex.Subjects.Interfaces.TaxPayer.DTO;

namespace PrilaDex.Subjects.Interfaces.Contractors.Services
{
    /// <summary>
    /// Checks contractors against the taxpayer registry, showing the progress to the user.
    /// </summary>
    public interface IContractorChecksUIService
    {
        TaxPayerRegistryResponse<TaxPayerDataDTO> CheckContractorStatusInTaxPayerRegistry(string nip, int contractorId);

        /// <summary>Checks each (contractor id, account number) pair; one response a pair.</summary>
        IList<BankAccountCheckResponse> CheckContractorsBankAccountsInTaxPayersRegistry(List<KeyValuePair<int, string>> contractorAccounts);
    }
}
