/*
 * Every BeginTransaction overload returns a new AdoTransactionScope wrapping a
 * System.Transactions.TransactionScope. The caller calls Commit and must then dispose the scope;
 * disposing without Commit rolls the work back.
 */
namespace PrilaDex.Handel.Dal.Transactions
{
    using PrilaDex.App.Interfaces.Transactions;
    using System;
    using System.Collections.Generic;

    /// <summary>
    /// Implementacja IDbTransactionFactory oparta na TransactionScope.
    /// </summary>
    public class AdoDbContextWrapper : IDbTransactionFactory
    {
        /// <inheritdoc/>
        public ITransactionScope BeginTransaction()
        {
            return new AdoTransactionScope();
        }

        /// <inheritdoc/>
        public ITransactionScope BeginTransaction(bool isSynchronizationThread)
        {
            // isSynchronizationThread is ignored, so the result is the same as the parameterless
            // overload.
            return new AdoTransactionScope();
        }

        /// <inheritdoc/>
        public ITransactionScope BeginTransaction(IList<ILockBase> lockList)
        {
            // The scope is created before the locks, so each LockBase call, taken in list order,
            // runs while its ambient transaction is current.
            ITransactionScope scope = new AdoTransactionScope();

            foreach(ILockBase l in lockList)
            {
                l.LockBase();
            }

            return scope;
        }

        /// <summary>
        /// Zakres transakcji.
        /// </summary>
        public class AdoTransactionScope : ITransactionScope
        {
            private bool disposed = false;

            private System.Transactions.TransactionScope dbContextTransaction;

            /// <summary>
            /// Destruktor.
            /// </summary>
            ~AdoTransactionScope()
            {
                Dispose(false);
            }

            /// <inheritdoc/>
            public void Commit()
            {
                // Complete only marks the scope; the commit happens when Dispose runs, and a
                // second Complete throws InvalidOperationException.
                dbContextTransaction.Complete();
            }

            /// <summary>
            /// Konstruktor.
            /// </summary>
            public AdoTransactionScope()
            {
                // The default constructor uses TransactionScopeOption.Required, so it joins an
                // ambient transaction that already exists.
                this.dbContextTransaction = new System.Transactions.TransactionScope();
            }

            /// <inheritdoc/>
            public void Dispose()
            {
                Dispose(true);
                GC.SuppressFinalize(this);
            }

            /// <summary>
            /// Dispose.
            /// </summary>
            /// <param name="disposing">Czy obiekt jest dysponowany.</param>
            protected virtual void Dispose(bool disposing)
            {
                if (disposed)
                    return;

                // When called from the finalizer, disposing is false, so the managed
                // TransactionScope is left alone and only the flag is set.
                if (disposing)
                {
                    this.dbContextTransaction.Dispose();                    
                }

                this.disposed = true;
            }
        }
    }
}
