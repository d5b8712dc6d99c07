namespace PrilaDex.Common.Controls
{
    using PrilaDex.Common.Interfaces;

    /// <summary>
    /// The busy message over the window: CommonHostControl's loading window, shown and hidden through its
    /// commands on the focused host, as its card index views do.
    /// </summary>
    public class AppBusyUIService : IAppBusyUIService
    {
        public void ShowAppBusy(string message)
        {
            CommonHostControl.ShowLoadingWindowCommand.Execute(message ?? "", null);
        }

        public void HideAppBusy()
        {
            CommonHostControl.HideLoadingWindowCommand.Execute("", null);
        }
    }
}
