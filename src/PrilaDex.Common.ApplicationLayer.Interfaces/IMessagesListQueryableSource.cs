namespace PrilaDex.Common.ApplicationLayer.Interfaces
{
    public interface IMessagesListQueryableSource
    {
    }
}
