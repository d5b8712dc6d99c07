namespace PrilaDex.Company.Interfaces.Services
{
    /// <summary>
    /// Tells whether the company's connection to the cloud services is configured.
    /// </summary>
    public interface ICloudConfigurationStatus
    {
        bool IsConfigurationValid { get; }
    }
}
