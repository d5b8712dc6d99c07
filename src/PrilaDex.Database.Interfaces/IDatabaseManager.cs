using System;

namespace PrilaDex.Database.Interfaces
{
    /// <summary>
    /// Opens and closes the company database and tells when it happens.
    /// </summary>
    public interface IDatabaseManager
    {
        /// <summary>The open database; null when none is open.</summary>
        object CurrentDatabase { get; }

        event EventHandler<DatabaseEventArgs> DatabaseOpened;

        /// <summary>Raised before the database closes; a handler may cancel the closing.</summary>
        event EventHandler<CancelDatabaseEventArgs> DatabaseClosing;
    }

    /// <summary>
    /// The database that was opened.
    /// </summary>
    public class DatabaseEventArgs : EventArgs
    {
        public DatabaseEventArgs(object database)
        {
            Database = database;
        }

        public object Database { get; }
    }

    /// <summary>
    /// The database that is about to close; Cancel keeps it open.
    /// </summary>
    public class CancelDatabaseEventArgs : DatabaseEventArgs
    {
        public CancelDatabaseEventArgs(object database)
            : base(database)
        {
        }

        public bool Cancel { get; set; }
    }
}
