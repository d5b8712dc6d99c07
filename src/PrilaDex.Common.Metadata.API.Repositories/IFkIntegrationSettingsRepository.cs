using PrilaDex.Common.Metadata.API.Enums;

namespace PrilaDex.Common.Metadata.API.Repositories
{
    /// <summary>The settings of the integration with the accounting (FK) module.</summary>
    public interface IFkIntegrationSettingsRepository
    {
        FkIntegrationType GetIntegrationType();

        bool IsAutoSynchronization();
    }
}
