using System;
using System.Collections.Generic;

namespace PrilaDex.App.Interfaces.BasUpdate
{
    /// <summary>
    /// Keeps the subscriptions of one owner to data change notifications so that they end together.
    /// </summary>
    public interface IBasUpdateHelper : IDisposable
    {
        void Subscribe(Action<BasUpdateInfoEx> handler, params string[] tableNames);

        /// <summary>Ends all the subscriptions made through this helper.</summary>
        void UnSubscribe();

        void Publish(string tableName);

        void Publish(string tableName, int recordId, OperationType operation);

        void Publish(string tableName, IList<int> recordIds, OperationType operation);

        void Publish(BasUpdateInfo info);
    }
}
