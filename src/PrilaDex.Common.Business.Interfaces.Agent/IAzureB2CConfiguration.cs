namespace PrilaDex.Common.Business.Interfaces.Agent
{
    /// <summary>
    /// The settings of the cloud sign-in (Azure AD B2C) and of the cloud API behind it.
    /// </summary>
    public interface IAzureB2CConfiguration
    {
        /// <summary>The host name of the cloud API (without the scheme).</summary>
        string ApiDomain { get; }
    }
}
