namespace PrilaDex.Common.Interfaces
{
    public interface IMainWindowHandleProvider
    {
    }
}
