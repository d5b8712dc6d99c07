/*
 * Declares access to the configured production databases: the list and the current selection, the
 * EF context for the chosen one, server time, and reloading entries.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using Symfonia.MF.Reports.Data.DbContext;
using Symfonia.MF.Reports.Models;
using Symfonia.Common.DAL;

namespace PrilaDex.Reports.Services.Interfaces.Database
{
    public interface IDatabaseRepository
    {
        Symfonia.MF.Reports.Models.Utils.Database SelectedDatabase { get; set; }

        ObservableCollection<Symfonia.MF.Reports.Models.Utils.Database> Databases { get; set; }
        ProductionDbContext GetDbContext();

        /// <summary>
        /// Nullable, so callers must handle the case where no server time is returned.
        /// </summary>
        System.DateTime? GetServerDatetime();

        void SetDbContext(Symfonia.MF.Reports.Models.Utils.Database databaseRepositorySelectedDatabase);

        void GetLastDatabase();

        object Locker { get; set; }

        void ReloadEntry(object entry);

        /// <summary>
        /// Writes into the caller's result collection rather than returning a new one, so the
        /// caller supplies it.
        /// </summary>
        void FillDatabases(IEnumerable<IConfiguredDatabaseInfo> pmfDatabases, ICollection<Symfonia.MF.Reports.Models.Utils.Database> result);
    }
}
