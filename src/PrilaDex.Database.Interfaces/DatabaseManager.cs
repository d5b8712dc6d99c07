using System;

namespace PrilaDex.Database.Interfaces
{
    /// <summary>
    /// The open company database (its joined-company record) and the events of its opening and
    /// closing; a handler of DatabaseClosing may keep it open.
    /// </summary>
    public class DatabaseManager : IDatabaseManager
    {
        public object CurrentDatabase { get; private set; }

        public event EventHandler<DatabaseEventArgs> DatabaseOpened;

        public event EventHandler<CancelDatabaseEventArgs> DatabaseClosing;

        public void Open(object database)
        {
            CurrentDatabase = database ?? throw new ArgumentNullException(nameof(database));
            DatabaseOpened?.Invoke(this, new DatabaseEventArgs(database));
        }

        /// <summary>Closes the open database; false when a handler kept it open.</summary>
        public bool Close()
        {
            if (CurrentDatabase == null)
                return true;
            var args = new CancelDatabaseEventArgs(CurrentDatabase);
            DatabaseClosing?.Invoke(this, args);
            if (args.Cancel)
                return false;
            CurrentDatabase = null;
            return true;
        }
    }
}
