namespace PrilaDex.Common.Interfaces.UserSettings
{
    /// <summary>
    /// Gives the logged-on user's settings of the program.
    /// </summary>
    public interface IUserSettingsService
    {
        IApplicationRootUserSettings GetApplicationUserSettings();

        /// <summary>Stores the values of the settings of the category (and its sections) for the user.</summary>
        void SaveSettings(Category category);
    }
}
