namespace PrilaDex.App.Interfaces
{
    public interface IAccount
    {
    }
}
