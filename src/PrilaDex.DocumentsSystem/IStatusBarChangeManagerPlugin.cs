namespace PrilaDex.DocumentsSystem
{
    /// <summary>
    /// What the status bar of the documents system asks of the UI: changing the logged-on user.
    /// </summary>
    public interface IStatusBarChangeManagerPlugin
    {
        void ChangeUser();
    }
}
