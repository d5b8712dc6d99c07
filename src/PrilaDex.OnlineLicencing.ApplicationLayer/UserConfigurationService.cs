using PrilaDex.OnlineLicencing.ApplicationLayer.Interfaces;

namespace PrilaDex.OnlineLicencing.ApplicationLayer
{
    /// <summary>The user's configuration that the licence switch hands to ExternalLicenceConfiguration; no member of it is called.</summary>
    public class UserConfigurationService : IUserConfigurationService
    {
    }
}
