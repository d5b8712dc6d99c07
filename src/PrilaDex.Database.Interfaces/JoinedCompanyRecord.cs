using System;
using System.Collections.Generic;

namespace PrilaDex.Database.Interfaces
{
    /// <summary>
    /// A company joined to the program: its server (location), database, name and the modules
    /// chosen for it ("ACC" ...), read when first asked for where the record says how.
    /// </summary>
    public class JoinedCompanyRecord
    {
        private IList<string> selectedModules;

        public string Location { get; set; }

        public string DatabaseName { get; set; }

        public string CompanyName { get; set; }

        public IList<string> SelectedModules
        {
            get => selectedModules ?? (selectedModules = ReadSelectedModules?.Invoke() ?? new List<string>());
            set => selectedModules = value;
        }

        internal Func<IList<string>> ReadSelectedModules { get; set; }
    }
}
