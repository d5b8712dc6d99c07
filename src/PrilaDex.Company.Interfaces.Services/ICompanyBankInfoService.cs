/*
 * Declares listing, adding and modifying the company's bank accounts; there is no member for
 * removing an account.
 */
using System.Collections.Generic;
using PrilaDex.Company.Interfaces.DTO;

namespace PrilaDex.Company.Interfaces.Services
{
    /// <summary>
    /// The company's bank accounts.
    /// </summary>
    public interface ICompanyBankInfoService
    {
        IEnumerable<BankAccount> GetCompanyBankAccounts();

        void AddCompanyBankAccount(BankAccount bankAccount);

        void ModifyCompanyBankAccount(BankAccount bankAccount);
    }
}
