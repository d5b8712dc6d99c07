namespace PrilaDex.Common.Metadata.API.Events
{
    /// <summary>A source of data change notifications that the engine hands on to the open forms.</summary>
    public interface IDataNotificationsServicePlugin
    {
        event DataNotificationHandler DataChanged;
    }
}
