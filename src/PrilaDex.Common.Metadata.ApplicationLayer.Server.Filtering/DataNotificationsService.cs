/*
 * Keeps a lock-guarded list of registrations, one entry per data name per handler, filled and
 * emptied by the register calls and read by Dispatch, which every plugin's DataChanged event
 * calls. Dispatch copies the matching entries under the lock and calls the handlers outside it, so
 * a handler may register or unregister while being notified.
 */
using System.Collections.Generic;
using System.Linq;
using PrilaDex.Common.Metadata.API.Events;

namespace PrilaDex.Common.Metadata.ApplicationLayer.Server.Filtering
{
    /// <summary>
    /// Listens to every notification plugin and passes each change to the handlers registered for
    /// its data name (and, when they asked for related data names, for its related data name).
    /// </summary>
    public class DataNotificationsService : IDataNotificationsService
    {
        private readonly object sync = new object();
        private readonly List<Registration> registrations = new List<Registration>();

        public DataNotificationsService(IEnumerable<IDataNotificationsServicePlugin> plugins)
        {
            // The subscriptions are made once here and never removed.
            foreach (var plugin in plugins ?? Enumerable.Empty<IDataNotificationsServicePlugin>())
                plugin.DataChanged += Dispatch;
        }

        public void RegisterForDataNotifications(IEnumerable<string> dataNames, DataNotificationHandler handler, IEnumerable<string> relatedDataNames)
        {
            lock (sync)
            {
                // Registering the same handler again adds another entry; Dispatch still calls it
                // only once per change.
                foreach (var dataName in dataNames ?? Enumerable.Empty<string>())
                    registrations.Add(new Registration(dataName, handler, relatedDataNames?.ToList()));
            }
        }

        public void UnregisterFromDataNotifications(IEnumerable<string> dataNames, DataNotificationHandler handler)
        {
            lock (sync)
            {
                var names = (dataNames ?? Enumerable.Empty<string>()).ToList();
                // Removes every entry of the handler for those names, whatever related names they
                // were registered with; handlers are compared by delegate equality.
                registrations.RemoveAll(r => names.Contains(r.DataName) && r.Handler == handler);
            }
        }

        private void Dispatch(DataNotificationEventArgs e)
        {
            List<Registration> targets;
            lock (sync)
            {
                // A registration without related names, or a change without a related name,
                // matches on the data name alone. Registered for "/Dictionary" with related
                // "/DictionaryElement", a change related to "/Other" is skipped.
                targets = registrations.Where(r => r.DataName == e.DataName
                    && (r.RelatedDataNames == null || e.RelatedDataName == null || r.RelatedDataNames.Contains(e.RelatedDataName))).ToList();
            }
            // A handler with several matching entries runs once per change.
            foreach (var handler in targets.Select(r => r.Handler).Distinct())
                handler(e);
        }

        private sealed class Registration
        {
            public Registration(string dataName, DataNotificationHandler handler, List<string> relatedDataNames)
            {
                DataName = dataName;
                Handler = handler;
                RelatedDataNames = relatedDataNames;
            }

            public string DataName { get; }

            public DataNotificationHandler Handler { get; }

            public List<string> RelatedDataNames { get; }
        }
    }
}
