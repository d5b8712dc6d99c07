namespace PrilaDex.Company.Interfaces.Services
{
    /// <summary>
    /// Stand-in for the status of the company's connection to the vendor's cloud services (its sign-in and
    /// agent, which are not here): the connection is not configured.
    /// </summary>
    public class CloudConfigurationStatus : ICloudConfigurationStatus
    {
        public bool IsConfigurationValid => false;
    }
}
