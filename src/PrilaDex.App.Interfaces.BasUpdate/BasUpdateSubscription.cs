// The program's data change notifications (IBasUpdateSubscription), which no part of the first commit
// holds; written from its callers (017's repositories publish and subscribe by table code, "DK", "KH" ...):
// a change published in the program reaches, at once and on the publishing thread, each handler
// subscribed to its table. As a plug-in of BasUpdateService it publishes the changes of the company's
// change log too.
using System;
using System.Collections.Generic;
using System.Linq;

namespace PrilaDex.App.Interfaces.BasUpdate
{
    public class BasUpdateSubscription : IBasUpdateSubscription, IBasUpdatePlugin
    {
        private readonly List<KeyValuePair<Action<BasUpdateInfoEx>, string[]>> subscriptions = new List<KeyValuePair<Action<BasUpdateInfoEx>, string[]>>();
        private readonly object sync = new object();

        public void Publish(string tableName) => Publish(tableName, 0, OperationType.All);

        public void Publish(string tableName, int recordId, OperationType operation)
        {
            Publish(new BasUpdateInfo { TableName = tableName, RecordId = recordId, Operation = operation, isLocalChange = true });
        }

        /// <summary>One notification for the records, which its ListID holds (empty when none is given).</summary>
        public void Publish(string tableName, IList<int> recordIds, OperationType operation)
        {
            var ids = (recordIds ?? new int[0]).Select(id => (Symfonia.Common.Defs.IIdentifier)new Symfonia.Common.Defs.CIdentifier(id)).ToList();
            Publish(new BasUpdateInfo { TableName = tableName, ListID = ids, Operation = operation, isLocalChange = true });
        }

        public void Publish(BasUpdateInfo info) => Publish(new BasUpdateInfoEx(info));

        public void PublishBasUpdateInfo(BasUpdateInfo info) => Publish(info);

        public void Publish(BasUpdateInfo info, BasUpdateData data)
        {
            var infoEx = new BasUpdateInfoEx(info);
            foreach (var field in data ?? new BasUpdateData())
            {
                infoEx[field.Key] = field.Value;
            }

            Publish(infoEx);
        }

        public void Publish(BasUpdateInfoEx info)
        {
            Action<BasUpdateInfoEx>[] handlers;
            lock (sync)
            {
                handlers = subscriptions
                    .Where(s => s.Value.Length == 0 || s.Value.Contains(info.TableName, StringComparer.OrdinalIgnoreCase))
                    .Select(s => s.Key)
                    .ToArray();
            }

            // Each subscriber gets the change even where another one fails on it (RegistryRepository's cache reads a
            // "typ" field that a change of contractors' kinds does not carry).
            foreach (var handler in handlers)
            {
                try
                {
                    handler(info);
                }
                catch (Exception e)
                {
                    System.Diagnostics.Trace.TraceWarning("Change of {0} not handled: {1}", info.TableName, e.Message);
                }
            }
        }

        /// <summary>Without table names the handler gets the changes of every table.</summary>
        public void Subscribe(Action<BasUpdateInfoEx> handler, params string[] tableNames)
        {
            if (handler == null)
            {
                throw new ArgumentNullException(nameof(handler));
            }

            lock (sync)
            {
                subscriptions.Add(new KeyValuePair<Action<BasUpdateInfoEx>, string[]>(handler, tableNames ?? new string[0]));
            }
        }

        public void Unsubscribe(Action<BasUpdateInfoEx> handler)
        {
            lock (sync)
            {
                subscriptions.RemoveAll(s => s.Key == handler);
            }
        }
    }
}
