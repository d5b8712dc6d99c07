namespace PrilaDex.Common.Interfaces
{
    public interface IWebControlService
    {
    }
}
