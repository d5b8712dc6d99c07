using System;
using System.Transactions;

namespace Symfonia.Common.Defs
{
    /// <summary>
    /// One transaction over the database work done inside it (the connections opened meanwhile enlist in it); the work
    /// is kept only when <see cref="Complete"/> was called before the scope is disposed.
    /// </summary>
    public sealed class TransScope : IDisposable
    {
        private readonly TransactionScope _scope = new TransactionScope(TransactionScopeOption.Required);

        public void Complete() => _scope.Complete();

        public void Dispose() => _scope.Dispose();
    }
}
