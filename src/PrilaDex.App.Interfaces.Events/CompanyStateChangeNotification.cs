using System;
using Prism.Events;

namespace PrilaDex.App.Interfaces.Events
{
    /// <summary>
    /// Subscribes to the change of the open company (opened, closing, closed, memory about to be
    /// freed) that the host publishes through the event aggregator.
    /// </summary>
    public class CompanyStateChangeNotification
    {
        private readonly PubSubEvent<CompanyStateChange> companyStateChanged;

        public CompanyStateChangeNotification(IEventAggregator aggregator)
        {
            companyStateChanged = aggregator.GetEvent<PubSubEvent<CompanyStateChange>>();
        }

        public SubscriptionToken Subscribe(Action<CompanyStateChange> action, ThreadOption threadOption)
        {
            return companyStateChanged.Subscribe(action, threadOption);
        }
    }
}
