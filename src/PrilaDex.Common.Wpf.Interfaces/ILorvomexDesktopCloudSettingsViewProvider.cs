namespace PrilaDex.Common.Wpf.Interfaces
{
    public interface ILorvomexDesktopCloudSettingsViewProvider
    {
    }
}
