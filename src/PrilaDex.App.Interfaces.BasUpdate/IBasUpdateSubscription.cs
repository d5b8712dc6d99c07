namespace PrilaDex.App.Interfaces.BasUpdate
{
    public interface IBasUpdateSubscription
    {
    }
}
