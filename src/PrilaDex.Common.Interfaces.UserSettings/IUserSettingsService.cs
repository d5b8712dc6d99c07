namespace PrilaDex.Common.Interfaces.UserSettings
{
    /// <summary>
    /// Gives the logged-on user's settings of the program.
    /// </summary>
    public interface IUserSettingsService
    {
        IApplicationRootUserSettings GetApplicationUserSettings();
    }
}
