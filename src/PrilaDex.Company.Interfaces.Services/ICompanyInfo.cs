namespace PrilaDex.Company.Interfaces.Services
{
    /// <summary>
    /// A company database offered to the cloud connection wizard.
    /// </summary>
    public interface ICompanyInfo
    {
        string CompanyName { get; }

        string CompanyFullName { get; }

        string CompanyNIP { get; }

        string ArchCompanyId { get; }

        string ServerName { get; }

        string DatabaseName { get; }

        string DatabaseVersion { get; }

        CompanyStatus Status { get; }
    }
}
