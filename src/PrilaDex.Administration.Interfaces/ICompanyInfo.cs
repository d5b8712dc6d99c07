using System.Security;

namespace PrilaDex.Administration.Interfaces
{
    /// <summary>
    /// A company of the company list: its database and the accounts that open it.
    /// </summary>
    public interface ICompanyInfo
    {
        string CompanyName { get; set; }

        string ServerName { get; set; }

        string DatabaseName { get; set; }

        string DbAdminName { get; set; }

        SecureString DbAdminPassword { get; set; }

        string DbUserName { get; set; }

        SecureString DbUserPassword { get; set; }

        CompanyStatus Status { get; set; }
    }
}
