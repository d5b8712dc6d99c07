/*
 * Single lookup: the Transaction for a sale document, given that document's id.
 */
using PrilaDex.Handel.Interfaces.DTO.Transactions;

namespace PrilaDex.Handel.Dal.Repositories.Transactions
{
    public interface ITransactionRepository
    {
        Transaction GetTransactionForSaleDocument(int documentId);
    }
}
