using System;
using Prism.Events;

namespace PrilaDex.Common.Metadata.API.Events
{
    /// <summary>Publishes payloads of any type through the program's event aggregator and hands them to the subscribers of that type.</summary>
    public class EventPubSubService
    {
        private readonly IEventAggregator eventAggregator;

        public EventPubSubService(IEventAggregator eventAggregator)
        {
            this.eventAggregator = eventAggregator;
        }

        public SubscriptionToken Subscribe<T>(Action<T> handler)
        {
            return eventAggregator.GetEvent<PubSubEvent<T>>().Subscribe(handler);
        }

        public void Publish<T>(T payload)
        {
            eventAggregator.GetEvent<PubSubEvent<T>>().Publish(payload);
        }
    }
}
