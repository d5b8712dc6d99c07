namespace PrilaDex.Administration.ApplicationLayer
{
    /// <summary>
    /// Holds two texts for one backup result, one for the user's output window and one for the
    /// debug log.
    /// </summary>
    public class BackupResults
    {
        /// <summary>
        /// String assigned to the output window
        /// </summary>
        public string ScreenMessage { get; set; }

        /// <summary>
        /// String written to the debug log
        /// </summary>
        public string LogMessage { get; set; }
    }
}
