using System.Security;
using Newtonsoft.Json;
using PrilaDex.Administration.Interfaces;

namespace PrilaDex.Administration.BusinessLayer.Models
{
    /// <summary>
    /// A company of the company list; kept in the user settings as JSON (the passwords are not written).
    /// </summary>
    public class CompanyInfo : ICompanyInfo
    {
        public string CompanyName { get; set; }

        public string ServerName { get; set; }

        public string DatabaseName { get; set; }

        public string DbAdminName { get; set; }

        [JsonIgnore]
        public SecureString DbAdminPassword { get; set; }

        public string DbUserName { get; set; }

        [JsonIgnore]
        public SecureString DbUserPassword { get; set; }

        public CompanyStatus Status { get; set; }
    }
}
