namespace PrilaDex.Common.Interfaces
{
    /// <summary>
    /// Tells the user that the program is busy (a message over the window) until it is hidden.
    /// </summary>
    public interface IAppBusyUIService
    {
        void ShowAppBusy(string message);

        void HideAppBusy();
    }
}
