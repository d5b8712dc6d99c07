using Prism.Events;

namespace PrilaDex.App.Interfaces.Events
{
    /// <summary>
    /// The event that tells the modules of a change of the open company (opened, closing, closed,
    /// memory about to be freed).
    /// </summary>
    public class CompanyStateChangeNotification : PubSubEvent<CompanyStateChange>
    {
    }
}
