using PrilaDex.Administration.Interfaces;
using PrilaDex.Administration.Interfaces.Models;

namespace PrilaDex.Administration.BusinessLayer.Models
{
    /// <summary>The SQL Server, database and log-in chosen on the server page of the wizard.</summary>
    public class ServerDataModel : ISummaryModel
    {
        public ServerDataType ServerDataType { get; set; }

        public string ServerName { get; set; }

        public string DatabaseName { get; set; }

        public string UserName { get; set; }

        public string UserPassword { get; set; }

        /// <summary>Windows authentication (no SQL user name and password).</summary>
        public bool LoggingChecked { get; set; }

        /// <summary>Whether the advanced settings (accounts) were shown.</summary>
        public bool SettingsChecked { get; set; }

        public ISummaryNode Summary =>
            new SummaryNode("Serwer SQL", ServerName)
                .Add("Baza danych", DatabaseName)
                .Add("Użytkownik", LoggingChecked ? "uwierzytelnianie systemu Windows" : UserName);
    }
}
