namespace PrilaDex.Subjects.Interfaces.UserSettingsDefinitions.Sections
{
    public interface IApplicationRootUserSettings
    {
    }
}
