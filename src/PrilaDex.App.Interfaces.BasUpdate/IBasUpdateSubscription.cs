using System;
using System.Collections.Generic;

namespace PrilaDex.App.Interfaces.BasUpdate
{
    /// <summary>
    /// Data change notifications between the parts of the program (and the programs that share the
    /// company): publishing a change of a table, and subscribing to the changes of tables.
    /// </summary>
    public interface IBasUpdateSubscription
    {
        /// <summary>Tells that the table changed as a whole.</summary>
        void Publish(string tableName);

        void Publish(string tableName, int recordId, OperationType operation);

        void Publish(string tableName, IList<int> recordIds, OperationType operation);

        void Publish(BasUpdateInfo info);

        void Publish(BasUpdateInfo info, BasUpdateData data);

        void Publish(BasUpdateInfoEx info);

        /// <summary>Calls the handler for each change of one of the tables.</summary>
        void Subscribe(Action<BasUpdateInfoEx> handler, params string[] tableNames);

        void Unsubscribe(Action<BasUpdateInfoEx> handler);
    }
}
