namespace PrilaDex.Common.Interfaces.Entities
{
    public interface ICommonUserSettingsRepository
    {
    }
}
