namespace PrilaDex.Administration.Interfaces.Services
{
    public interface IAttachmentsConfigSettingsService
    {
    }
}
