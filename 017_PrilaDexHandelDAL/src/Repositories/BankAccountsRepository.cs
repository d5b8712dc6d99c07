/*
 * Reads bank account rows from a fresh context made by the injected factory on every call, so no
 * context outlives a method and callers always get fully loaded results.
 */
using System.Collections.Generic;
using System.Linq;
using PrilaDex.Handel.BusinessLayer.Entities;
using PrilaDex.Handel.Core.Interfaces.Repositories.Contractors;
using PrilaDex.Handel.Dal;

namespace PrilaDex.Handel.Dal.Repositories {
    public class BankAccountsRepository : IBankAccountsRepository
    {
        private readonly ITradeDbContextFactory tradeDbContextFactory;

        public BankAccountsRepository(ITradeDbContextFactory tradeDbContextFactory)
        {
            this.tradeDbContextFactory = tradeDbContextFactory;
        }

        /// <summary>
        /// Returns every account ordered by BankAccountId; ToList runs the query before the using
        /// block disposes the context.
        /// </summary>
        public List<BankAccounts> GetAll()
        {
            using (ITradeDbContext tradeDb = tradeDbContextFactory.Create()) {
                return tradeDb.BankAccounts.OrderBy(x=>x.BankAccountId).ToList();
            }
        }

        public BankAccounts GetById(int id)
        {
            using (ITradeDbContext tradeDb = tradeDbContextFactory.Create()) {
                // Yields null when no account has the given id.
                return tradeDb.BankAccounts.Where(x => x.BankAccountId == id).FirstOrDefault();
            }
        }
    }
}
