/*
 * Subscribes to change notifications through a shared subscription service on behalf of one owner.
 * Each handler is passed to the service and also recorded, so UnSubscribe or Dispose can end
 * exactly those subscriptions. Every Publish overload forwards unchanged to the service. The
 * record is guarded by a lock, so subscribing and unsubscribing may happen on different threads.
 */
using System;
using System.Collections.Generic;

namespace PrilaDex.App.Interfaces.BasUpdate
{
    /// <summary>
    /// Subscribes to data change notifications on behalf of one owner and ends all its subscriptions
    /// on UnSubscribe or Dispose; publishing goes straight to the subscription service.
    /// </summary>
    public class BasUpdateHelper : IBasUpdateHelper
    {
        private readonly IBasUpdateSubscription subscription;
        /// <summary>
        /// This holds the very delegates given to the service, so the same instances are handed
        /// back when unsubscribing.
        /// </summary>
        private readonly List<Action<BasUpdateInfoEx>> handlers = new List<Action<BasUpdateInfoEx>>();
        private readonly object sync = new object();

        public BasUpdateHelper(IBasUpdateSubscription subscription)
        {
            this.subscription = subscription ?? throw new ArgumentNullException(nameof(subscription));
        }

        public void Subscribe(Action<BasUpdateInfoEx> handler, params string[] tableNames)
        {
            if (handler == null)
            {
                throw new ArgumentNullException(nameof(handler));
            }

            // The service call comes first and outside the lock, so a handler is recorded only
            // when the service accepted it without throwing.
            subscription.Subscribe(handler, tableNames);
            lock (sync)
            {
                handlers.Add(handler);
            }
        }

        /// <summary>Subscribes a handler of a BasUpdateInfoEx type named explicitly.</summary>
        public void Subscribe<T>(Action<T> handler, params string[] tableNames) where T : BasUpdateInfoEx
        {
            // A new delegate casts each notification to T, so a notification of another type
            // throws InvalidCastException. UnSubscribe removes this wrapper, since the wrapper is
            // what was recorded.
            Subscribe(info => handler((T)info), tableNames);
        }

        public void UnSubscribe()
        {
            Action<BasUpdateInfoEx>[] toRemove;
            lock (sync)
            {
                // The list is copied and cleared under the lock, and the service is then called
                // outside it. A second call finds the list empty and does nothing.
                toRemove = handlers.ToArray();
                handlers.Clear();
            }

            foreach (var handler in toRemove)
            {
                subscription.Unsubscribe(handler);
            }
        }

        public void Publish(string tableName) => subscription.Publish(tableName);

        public void Publish(string tableName, int recordId, OperationType operation) => subscription.Publish(tableName, recordId, operation);

        public void Publish(string tableName, IList<int> recordIds, OperationType operation) => subscription.Publish(tableName, recordIds, operation);

        public void Publish(BasUpdateInfo info) => subscription.Publish(info);

        public void Publish(BasUpdateInfo info, BasUpdateData data) => subscription.Publish(info, data);

        public void Publish(BasUpdateInfoEx info) => subscription.Publish(info);

        public void Dispose() => UnSubscribe();
    }
}
