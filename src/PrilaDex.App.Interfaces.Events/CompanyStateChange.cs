/*
 * The open company's state changes published through the event aggregator to
 * CompanyStateChangeNotification subscribers.
 */
namespace PrilaDex.App.Interfaces.Events
{
    public enum CompanyStateChange
    {
        BeforeFreeingMemory,
        CompanyClosed,
        CompanyOpened,
        PostOpenCompany,
        PreClose,
    }
}
