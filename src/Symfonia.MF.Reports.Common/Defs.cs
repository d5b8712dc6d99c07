namespace Symfonia.MF.Reports.Common
{
    /// <summary>Fixed values of the terminal.</summary>
    public static class Defs
    {
        /// <summary>
        /// Whether a worker may log on when the ERP company does not start (its licence refused). Off: the
        /// log-on keeps the company's licence check.
        /// </summary>
        public const bool LicenseTempFixParam = false;
    }
}
