using Symfonia.Common.Defs;

namespace PrilaDex.Administration.Interfaces.Services
{
    /// <summary>
    /// Backs up and restores a company database on its SQL Server.
    /// </summary>
    public interface ISQLServerDbBackupRestoreTool
    {
        /// <summary>Backs the database up to the file; the server's backup folder, null on failure.</summary>
        string BackupDbReturnPath(string dbName, string fileName);

        bool BackupDB(string dbName, string fileName);

        CResult RestoreDatabase(string fileName, string databaseName, bool overWriteDatabase = false);
    }
}
