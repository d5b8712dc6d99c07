namespace PrilaDex.Administration.Interfaces
{
    public interface IAppStateManager
    {
    }
}
