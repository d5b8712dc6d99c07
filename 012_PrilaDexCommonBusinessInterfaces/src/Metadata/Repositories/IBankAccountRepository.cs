/*
 * Reads bank accounts: all of them, one by integer id, or one by account number string.
 */
using System.Collections.Generic;

using PrilaDex.Common.Business.Interfaces.Metadata.DTO;

namespace PrilaDex.Common.Business.Interfaces.Metadata.Repositories
{
    /// <summary>
    /// Repozytorium konta bankowego.
    /// </summary>
    public interface IBankAccountRepository
    {
        IEnumerable<BankAccount> GetAll();

        BankAccount GetById(int id);
        BankAccount GetByAccountNumber(string accountNumber);
    }
}
