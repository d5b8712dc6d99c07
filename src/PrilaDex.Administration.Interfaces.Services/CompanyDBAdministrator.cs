using Symfonia.Common.DAL;

namespace PrilaDex.Administration.Interfaces.Services
{
    /// <summary>
    /// The open company's database and its administrator: the server, database and administrator
    /// login of the log-on (DALFInitialization's parameters). An integrated administrator has an empty
    /// login (Windows authentication, as DBAdministrator takes it); nothing is open: all are null.
    /// </summary>
    public class CompanyDBAdministrator : IDBAdministrator
    {
        private static DALPluginParameterHolderList Parameters => DALFInitialization.Parameters;

        public string ServerName => Parameters?.GetHoldedStringValue("SQLServer");

        public string DBName => Parameters?.GetHoldedStringValue("Database");

        public string Login => Parameters == null ? null : Parameters.GetHoldedBoolValue("SAIntegrated") ? string.Empty : Parameters.GetHoldedStringValue("SAUser");

        public string Password => Parameters == null ? null : Parameters.GetHoldedBoolValue("SAIntegrated") ? string.Empty : Parameters.GetHoldedStringValue("SAPwd");
    }
}
