namespace PrilaDex.App.Interfaces.BasUpdate
{
    /// <summary>
    /// Receives each data change that the change log records (BasUpdateService polls it).
    /// </summary>
    public interface IBasUpdatePlugin
    {
        void PublishBasUpdateInfo(BasUpdateInfo info);
    }
}
