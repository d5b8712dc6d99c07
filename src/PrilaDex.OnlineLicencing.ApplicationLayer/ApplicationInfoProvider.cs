using PrilaDex.App.Interfaces;
using PrilaDex.OnlineLicencing.ApplicationLayer.Interfaces;
using PrilaDex.OnlineLicencing.Interfaces.Entities;

namespace PrilaDex.OnlineLicencing.ApplicationLayer
{
    /// <summary>
    /// Describes the running program for a licence registration: its product name and line.
    /// </summary>
    public class ApplicationInfoProvider : IApplicationInfoProvider
    {
        private readonly IApplicationInfo applicationInfo;

        public ApplicationInfoProvider(IApplicationInfo applicationInfo)
        {
            this.applicationInfo = applicationInfo;
        }

        public RegistrationApplicationInfo GetApplicationInfo() =>
            new RegistrationApplicationInfo { ApplicationName = applicationInfo.ProductNameWithLine };
    }
}
