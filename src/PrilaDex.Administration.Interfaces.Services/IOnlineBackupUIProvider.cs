namespace PrilaDex.Administration.Interfaces.Services
{
    /// <summary>
    /// The dialogs of the online backup.
    /// </summary>
    public interface IOnlineBackupUIProvider
    {
        /// <summary>Lets the user enter the online backup settings; the dialog's result.</summary>
        bool? GetOnlineSettings();
    }
}
