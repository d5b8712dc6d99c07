// Stand-in for Prism 7+ events (Prism.Events): an event aggregator whose events hand each published
// payload to their subscribers on the thread the subscriber asked for. Prism 4's events build on it.
using System;
using System.Collections.Generic;
using System.Reflection;
using System.Threading;
using System.Threading.Tasks;

namespace Prism.Events
{
    public enum ThreadOption { PublisherThread, UIThread, BackgroundThread }

    public class SubscriptionToken
    {
    }

    public abstract class EventBase
    {
        public SynchronizationContext SynchronizationContext { get; set; }
    }

    public class PubSubEvent<TPayload> : EventBase
    {
        private sealed class Subscription
        {
            public SubscriptionToken Token;
            public Delegate Strong;
            public WeakReference Target;
            public MethodInfo Method;
            public ThreadOption Option;
            public Predicate<TPayload> Filter;

            public Action<TPayload> GetAction()
            {
                if (Strong != null) return (Action<TPayload>)Strong;
                var target = Target.Target;
                return target == null ? null : (Action<TPayload>)Delegate.CreateDelegate(typeof(Action<TPayload>), target, Method);
            }
        }

        private readonly List<Subscription> subscriptions = new List<Subscription>();

        public SubscriptionToken Subscribe(Action<TPayload> action) => Subscribe(action, ThreadOption.PublisherThread, false, null);

        public SubscriptionToken Subscribe(Action<TPayload> action, bool keepSubscriberReferenceAlive) =>
            Subscribe(action, ThreadOption.PublisherThread, keepSubscriberReferenceAlive, null);

        public SubscriptionToken Subscribe(Action<TPayload> action, ThreadOption threadOption) => Subscribe(action, threadOption, false, null);

        public SubscriptionToken Subscribe(Action<TPayload> action, ThreadOption threadOption, bool keepSubscriberReferenceAlive) =>
            Subscribe(action, threadOption, keepSubscriberReferenceAlive, null);

        public virtual SubscriptionToken Subscribe(Action<TPayload> action, ThreadOption threadOption, bool keepSubscriberReferenceAlive, Predicate<TPayload> filter)
        {
            if (action == null) throw new ArgumentNullException(nameof(action));
            var s = new Subscription { Token = new SubscriptionToken(), Option = threadOption, Filter = filter };
            // A subscriber held weakly does not stay alive only for its subscription.
            if (keepSubscriberReferenceAlive || action.Target == null)
                s.Strong = action;
            else
            {
                s.Target = new WeakReference(action.Target);
                s.Method = action.Method;
            }
            lock (subscriptions) subscriptions.Add(s);
            return s.Token;
        }

        /// <summary>
        /// Every subscription that matches the action is removed here, unlike Prism, which removes
        /// only the first match.
        /// </summary>
        public virtual void Unsubscribe(Action<TPayload> subscriber)
        {
            lock (subscriptions)
                subscriptions.RemoveAll(s => s.Strong != null ? s.Strong.Equals(subscriber)
                    : s.Method == subscriber.Method && ReferenceEquals(s.Target.Target, subscriber.Target));
        }

        public virtual void Unsubscribe(SubscriptionToken token)
        {
            lock (subscriptions) subscriptions.RemoveAll(s => s.Token == token);
        }

        public virtual bool Contains(Action<TPayload> subscriber)
        {
            lock (subscriptions)
                return subscriptions.Exists(s => s.Strong != null ? s.Strong.Equals(subscriber)
                    : s.Method == subscriber.Method && ReferenceEquals(s.Target.Target, subscriber.Target));
        }

        public virtual void Publish(TPayload payload)
        {
            var actions = new List<KeyValuePair<Subscription, Action<TPayload>>>();
            lock (subscriptions)
            {
                // Subscribers that were collected drop out here.
                subscriptions.RemoveAll(s => s.Strong == null && !s.Target.IsAlive);
                foreach (var s in subscriptions)
                {
                    var a = s.GetAction();
                    if (a != null) actions.Add(new KeyValuePair<Subscription, Action<TPayload>>(s, a));
                }
            }
            foreach (var p in actions)
            {
                var filter = p.Key.Filter;
                var action = p.Value;
                if (filter != null && !filter(payload)) continue;
                switch (p.Key.Option)
                {
                    case ThreadOption.BackgroundThread:
                        Task.Run(() => action(payload));
                        break;
                    // A UI-thread subscriber is called at once here when no context was captured
                    // or the publisher already runs on it, unlike Prism, which throws on
                    // subscribing without a context and otherwise always posts the call.
                    case ThreadOption.UIThread when SynchronizationContext != null && SynchronizationContext.Current != SynchronizationContext:
                        SynchronizationContext.Post(_ => action(payload), null);
                        break;
                    default:
                        action(payload);
                        break;
                }
            }
        }
    }

    public interface IEventAggregator
    {
        TEventType GetEvent<TEventType>() where TEventType : EventBase, new();
    }

    public class EventAggregator : IEventAggregator
    {
        private readonly Dictionary<Type, EventBase> events = new Dictionary<Type, EventBase>();
        // UI-thread subscribers are called through the context of the thread that made the aggregator.
        private readonly SynchronizationContext syncContext = SynchronizationContext.Current;

        public TEventType GetEvent<TEventType>() where TEventType : EventBase, new()
        {
            lock (events)
            {
                if (!events.TryGetValue(typeof(TEventType), out var e))
                {
                    e = new TEventType { SynchronizationContext = syncContext };
                    events.Add(typeof(TEventType), e);
                }
                return (TEventType)e;
            }
        }
    }
}
