/*
 * Reads bank account entities, either one by its integer id or all of them as a list.
 */
using System.Collections.Generic;
using PrilaDex.Handel.BusinessLayer.Entities;

namespace PrilaDex.Handel.Core.Interfaces.Repositories.Contractors
{
    public interface IBankAccountsRepository
    {
        BankAccounts GetById(int id);

        List<BankAccounts> GetAll();
    }
}
