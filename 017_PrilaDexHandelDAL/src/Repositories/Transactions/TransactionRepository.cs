/*
 * Loads the transaction linked to a sale document through a context made by the injected factory.
 */
using System.Linq;
using PrilaDex.Handel.Interfaces.DTO.Transactions;

namespace PrilaDex.Handel.Dal.Repositories.Transactions
{
    public class TransactionRepository : ITransactionRepository 
    {
        private readonly ITradeDbContextFactory _tradeDbContextFactory;
        
        public TransactionRepository(ITradeDbContextFactory tradeDbContextFactory)
        {
            _tradeDbContextFactory = tradeDbContextFactory;
        }
        
        /// <summary>
        /// Returns the first transaction whose OwnerId equals the document id and whose OwnerBase
        /// is 16, or null if there is none. The query runs before the context is disposed.
        /// </summary>
        public Transaction GetTransactionForSaleDocument(int documentId)
        {
            using (var dbContext = _tradeDbContextFactory.Create())
            {
                return dbContext.Transactions
                    .FirstOrDefault(t => t.OwnerId == documentId && t.OwnerBase == 16);
            }
        }
    }
}
