using System;

namespace PrilaDex.App.Interfaces.Transactions
{
    /// <summary>
    /// A database transaction: committed by Commit, rolled back when disposed without it.
    /// </summary>
    public interface ITransactionScope : IDisposable
    {
        void Commit();
    }
}
