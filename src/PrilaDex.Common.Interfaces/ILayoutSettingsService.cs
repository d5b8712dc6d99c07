namespace PrilaDex.Common.Interfaces
{
    public interface ILayoutSettingsService
    {
    }
}
