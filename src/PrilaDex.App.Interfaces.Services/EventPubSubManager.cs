using System;
using System.Collections.Generic;
using System.Linq;

namespace PrilaDex.App.Interfaces.Services
{
    /// <summary>
    /// The signals of one tab (a card index with its side bars and details): a subscriber gets the
    /// payloads of its type published in the same tab, or in every tab when the scope is AllTabs.
    /// </summary>
    public class EventPubSubManager : IDisposable
    {
        private static readonly List<WeakReference<EventPubSubManager>> managers = new List<WeakReference<EventPubSubManager>>();

        private readonly List<Subscription> subscriptions = new List<Subscription>();
        private readonly object sync = new object();

        private readonly object tab;

        private EventPubSubManager(object eventAggregator, object tab)
        {
            EventAggregator = eventAggregator;
            this.tab = tab;
        }

        /// <summary>The program's event aggregator that the tab was created with.</summary>
        public object EventAggregator { get; }

        /// <summary>A new signal hub for a tab.</summary>
        public static EventPubSubManager Create(object eventAggregator)
        {
            return Register(new EventPubSubManager(eventAggregator, new object()));
        }

        /// <summary>A hub of the same tab with subscriptions of its own (ended by its own Unsubscribe).</summary>
        public EventPubSubManager Clone()
        {
            return Register(new EventPubSubManager(EventAggregator, tab));
        }

        private static EventPubSubManager Register(EventPubSubManager manager)
        {
            lock (managers)
            {
                managers.RemoveAll(w => !w.TryGetTarget(out _));
                managers.Add(new WeakReference<EventPubSubManager>(manager));
            }

            return manager;
        }

        /// <summary>Calls the handler for each payload of type T: those of this tab, and with AllTabs those of every tab.</summary>
        public void Subscribe<T>(Action<T> handler, EventPubSubScope scope = EventPubSubScope.Local, object threadOption = null, bool keepSubscriberReferenceAlive = false)
        {
            if (handler == null)
            {
                throw new ArgumentNullException(nameof(handler));
            }

            lock (sync)
            {
                subscriptions.Add(new Subscription(typeof(T), scope, o => handler((T)o)));
            }
        }

        /// <summary>Passes the payload to the subscribers of its type in this tab (its clones included), and with AllTabs to those in every tab.</summary>
        public void Publish<T>(T payload, EventPubSubScope scope = EventPubSubScope.Local)
        {
            List<EventPubSubManager> targets;
            lock (managers)
            {
                targets = managers.Select(w => w.TryGetTarget(out var m) ? m : null)
                    .Where(m => m != null && (scope == EventPubSubScope.AllTabs || m.tab == tab))
                    .ToList();
            }

            foreach (var target in targets)
            {
                target.Deliver(typeof(T), payload, scope);
            }
        }

        /// <summary>Ends the subscriptions made through this hub.</summary>
        public void Unsubscribe()
        {
            lock (sync)
            {
                subscriptions.Clear();
            }
        }

        public void Dispose()
        {
            Unsubscribe();
            lock (managers)
            {
                managers.RemoveAll(w => !w.TryGetTarget(out var m) || m == this);
            }
        }

        private void Deliver(Type type, object payload, EventPubSubScope scope)
        {
            List<Subscription> matching;
            lock (sync)
            {
                matching = subscriptions.Where(s => s.Type == type && s.Scope == scope).ToList();
            }

            foreach (var subscription in matching)
            {
                subscription.Handler(payload);
            }
        }

        private sealed class Subscription
        {
            public Subscription(Type type, EventPubSubScope scope, Action<object> handler)
            {
                Type = type;
                Scope = scope;
                Handler = handler;
            }

            public Type Type { get; }

            public EventPubSubScope Scope { get; }

            public Action<object> Handler { get; }
        }
    }
}
