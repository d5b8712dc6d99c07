using Symfonia.MF.Reports.Data;

namespace PrilaDex.Reports.Model.DataLayer
{
    /// <summary>The terminal's data-layer settings.</summary>
    public static class Helper
    {
        /// <summary>
        /// The company database with the administrator's rights, as the permission grants of
        /// ProductionDbContext use it.
        /// </summary>
        public static string ConnectionString => DatabaseConnectionSupplier.SAConnectionString;
    }
}
