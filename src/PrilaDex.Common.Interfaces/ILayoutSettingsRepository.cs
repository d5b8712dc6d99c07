namespace PrilaDex.Common.Interfaces
{
    public interface ILayoutSettingsRepository
    {
    }
}
