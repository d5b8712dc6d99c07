namespace PrilaDex.Subjects.Interfaces.UserSettingsDefinitions.Sections
{
    public class Category
    {
    }
}
