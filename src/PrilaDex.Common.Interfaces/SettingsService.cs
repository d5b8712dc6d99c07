namespace PrilaDex.Common.Interfaces
{
    public class SettingsService
    {
    }
}
