/*
 * Reads a contractor's bank accounts: the full list, the details of one account chosen by both
 * ids, and the account set as default for KSeF.
 */
using System.Collections.Generic;
using PrilaDex.Handel.Interfaces.Models;

namespace PrilaDex.Handel.Interfaces.Repositories.Contractors
{
    public interface IContractorBankAccountRepository
    {
      IEnumerable<ContractorBankAccount> GetBankAccounts(int contractorId);

      ContractorBankAccountDetails GetBankAccountDetails(int contractorId, int bankAccountId);
      ContractorBankAccountDefaultToKsef GetBankAccountDefaultToKsef(int contractorId);
    }
}
