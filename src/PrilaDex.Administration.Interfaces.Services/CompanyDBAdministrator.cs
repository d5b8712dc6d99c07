using Symfonia.Common.DAL;

namespace PrilaDex.Administration.Interfaces.Services
{
    /// <summary>
    /// The open company's database and its administrator: the server, database and administrator
    /// login of the log-on (DALFInitialization's parameters), taken when it is made, so that they
    /// serve a restore after the company is closed. An integrated administrator has an empty login
    /// (Windows authentication, as DBAdministrator takes it); with no company open all are null.
    /// </summary>
    public class CompanyDBAdministrator : IDBAdministrator
    {
        public CompanyDBAdministrator()
        {
            var parameters = DALFInitialization.Parameters;
            if (parameters == null)
                return;
            bool integrated = parameters.GetHoldedBoolValue("SAIntegrated");
            ServerName = parameters.GetHoldedStringValue("SQLServer");
            DBName = parameters.GetHoldedStringValue("Database");
            Login = integrated ? string.Empty : parameters.GetHoldedStringValue("SAUser");
            Password = integrated ? string.Empty : parameters.GetHoldedStringValue("SAPwd");
        }

        public string ServerName { get; }

        public string DBName { get; }

        public string Login { get; }

        public string Password { get; }
    }
}
