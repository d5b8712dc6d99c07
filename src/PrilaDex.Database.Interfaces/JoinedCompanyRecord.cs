using System.Collections.Generic;

namespace PrilaDex.Database.Interfaces
{
    /// <summary>
    /// A company joined to the program: its server (location), database, name and the modules
    /// chosen for it ("ACC" ...).
    /// </summary>
    public class JoinedCompanyRecord
    {
        public string Location { get; set; }

        public string DatabaseName { get; set; }

        public string CompanyName { get; set; }

        public IList<string> SelectedModules { get; set; } = new List<string>();
    }
}
