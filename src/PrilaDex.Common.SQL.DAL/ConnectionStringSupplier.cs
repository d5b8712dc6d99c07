namespace PrilaDex.Common.SQL.DAL
{
    /// <summary>
    /// Holds the connection strings of the opened company database: the user's one and the
    /// administrator's (SA) one. The start sets them once the company is opened (from the settings or
    /// the log-on); the data access code reads them.
    /// </summary>
    public static class ConnectionStringSupplier
    {
        private static readonly object sync = new object();
        private static string connectionString;
        private static string saConnectionString;

        /// <summary>The connection string of the logged-on user.</summary>
        public static string ConnectionString
        {
            get { lock (sync) { return connectionString; } }
            set { lock (sync) { connectionString = value; } }
        }

        /// <summary>The connection string of the database administrator; the user's one when none is set.</summary>
        public static string SAConnectionString
        {
            get { lock (sync) { return string.IsNullOrEmpty(saConnectionString) ? connectionString : saConnectionString; } }
            set { lock (sync) { saConnectionString = value; } }
        }
    }
}
