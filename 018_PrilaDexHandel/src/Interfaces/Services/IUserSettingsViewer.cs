/*
 * Declares one call that shows the user settings.
 */
namespace PrilaDex.Handel.Interfaces.Services
{
    public interface IUserSettingsViewer
    {
        void ShowUserSettings();
    }
}
