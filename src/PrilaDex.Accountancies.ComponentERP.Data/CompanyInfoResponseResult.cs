namespace PrilaDex.Accountancies.ComponentERP.Data
{
    /// <summary>
    /// A company as a helper describes it: its name, shortcut, NIP and system version, the user and
    /// administrator logons of its database, its second database and its enabled modules.
    /// </summary>
    public class CompanyInfoResponseResult
    {
        public string Name { get; set; }

        public string Shortcut { get; set; }

        public string NIP { get; set; }

        public string SystemVersion { get; set; }

        public string UserName { get; set; }

        public string UserPassword { get; set; }

        public bool UserIntegrated { get; set; }

        public string SAUserName { get; set; }

        public string SAUserPassword { get; set; }

        public bool SAUserIntegrated { get; set; }

        public string Divided2Database { get; set; }

        public EnabledModuleReminder[] EnabledModules { get; set; }
    }
}
