namespace PrilaDex.App.Interfaces.Services
{
    public static class EventPubSubManager
    {
    }
}
