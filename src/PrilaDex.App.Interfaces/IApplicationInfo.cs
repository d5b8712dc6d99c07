namespace PrilaDex.App.Interfaces
{
    public interface IApplicationInfo
    {
    }
}
