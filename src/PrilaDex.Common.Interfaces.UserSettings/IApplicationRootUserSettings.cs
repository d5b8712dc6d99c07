namespace PrilaDex.Common.Interfaces.UserSettings
{
    /// <summary>
    /// The root of a program's user settings.
    /// </summary>
    public interface IApplicationRootUserSettings
    {
        T GetSection<T>() where T : Section;
    }
}
