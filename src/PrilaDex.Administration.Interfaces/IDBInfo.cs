using Symfonia.Common.DAL;

namespace PrilaDex.Administration.Interfaces
{
    /// <summary>
    /// A server, database and company name with the configured database info.
    /// </summary>
    public interface IDBInfo
    {
        string ServerName { get; set; }

        string DatabaseName { get; set; }

        string CompanyName { get; set; }

        IConfiguredDatabaseInfo DatabaseInfo { get; set; }
    }
}
