using System;
using System.Collections.ObjectModel;
using Symfonia.MF.Reports.Models.Utils;

namespace Symfonia.MF.Reports.Interface.IObsoleteRepository
{
    /// <summary>The company databases the terminal can work in and the one chosen.</summary>
    public interface IDatabaseRepository
    {
        ObservableCollection<Database> Databases { get; set; }

        Database SelectedDatabase { get; set; }

        /// <summary>The time of the database server, not of the terminal.</summary>
        DateTime? GetServerDatetime();

        /// <summary>Chooses the database chosen last time (or the first one).</summary>
        void GetLastDatabase();

        bool IsModuleFunctionalityAvailable(string module, string key);

        /// <summary>The installed version of a module; empty when it cannot be read.</summary>
        string GetModuleVersion(string module);
    }
}
