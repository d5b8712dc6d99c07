using PrilaDex.App.Interfaces.Transactions;
using System.Collections.Generic;
using System;

namespace PrilaDex.App.Interfaces.Transactions
{
    public interface ITransactionScope
    {
        void Commit();
        void Dispose();
    }
}
