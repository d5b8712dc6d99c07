namespace PrilaDex.Administration.Interfaces.Services
{
    public interface IOnlineBackupUIProvider
    {
    }
}
