using PrilaDex.Common.Business.Interfaces.Agent;

namespace Symfonia.Authorization.Infrastructure.Configuration
{
    /// <summary>
    /// The cloud sign-in settings from the configuration file: the host of the cloud API
    /// (AzureB2C.ApiDomain) and the hosts of the cloud applications (AzureB2C.ApplicationDomains.&lt;name&gt;).
    /// </summary>
    public class AzureB2CConfiguration : IAzureB2CConfiguration
    {
        private readonly JsonConfigurationReader reader;

        public AzureB2CConfiguration(JsonConfigurationReader reader)
        {
            this.reader = reader;
        }

        public string ApiDomain => reader.GetValue("AzureB2C.ApiDomain");

        public string GetApplicationDomain(string applicationName) => reader.GetValue("AzureB2C.ApplicationDomains." + applicationName);
    }
}
