using System.Collections.Generic;

namespace PrilaDex.App.Interfaces.Transactions
{
    /// <summary>
    /// Opens database transactions; one overload first takes the given locks inside it.
    /// </summary>
    public interface IDbTransactionFactory
    {
        ITransactionScope BeginTransaction();

        ITransactionScope BeginTransaction(bool isSynchronizationThread);

        ITransactionScope BeginTransaction(IList<ILockBase> lockList);
    }
}
