namespace Symfonia.MF.Reports.Data
{
    /// <summary>
    /// The connection strings of the chosen company database, set by the start from the terminal's
    /// settings: one for the worker's work and one for the jobs that need the administrator's rights.
    /// </summary>
    public static class DatabaseConnectionSupplier
    {
        public static string ConnectionString { get; set; }

        public static string SAConnectionString { get; set; }
    }
}
