namespace PrilaDex.Common.Interfaces
{
    public interface ICommonLayoutSettingsService
    {
    }
}
