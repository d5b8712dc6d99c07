namespace PrilaDex.Common.Interfaces
{
    public interface IMessageStore
    {
    }
}
