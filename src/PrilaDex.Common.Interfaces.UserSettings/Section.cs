namespace PrilaDex.Common.Interfaces.UserSettings
{
    /// <summary>
    /// A section of user settings: its Setting properties, each marked with a SettingAttribute.
    /// </summary>
    public abstract class Section
    {
    }
}
