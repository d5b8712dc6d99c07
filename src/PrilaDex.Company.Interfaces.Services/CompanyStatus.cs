namespace PrilaDex.Company.Interfaces.Services
{
    /// <summary>
    /// The state of a company database as the cloud connection wizard shows it.
    /// </summary>
    public enum CompanyStatus
    {
        Ok,
        New,
        Readonly,
        Invalid
    }
}
