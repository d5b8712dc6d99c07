namespace PrilaDex.Common.Interfaces
{
    public interface ISettingsRepository
    {
    }
}
