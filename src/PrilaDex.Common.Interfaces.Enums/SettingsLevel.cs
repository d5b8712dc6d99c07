namespace PrilaDex.Common.Interfaces.Enums
{
    /// <summary>Whose settings are read or saved.</summary>
    public enum SettingsLevel
    {
        /// <summary>The logged-on user's own settings.</summary>
        User
    }
}
