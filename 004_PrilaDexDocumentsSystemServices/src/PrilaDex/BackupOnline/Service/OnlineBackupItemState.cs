namespace PrilaDex.BackupOnline.Service
{
    /// <summary>
    /// The position of an archive in the online backup queue.
    /// </summary>
    public enum OnlineBackupItemState
    {
        /// <summary>
        /// Stan kolejki archwium, które można zarchiwizować
        /// </summary>
        Current,
        /// <summary>
        /// Stan kolejki archwium, które zostało zarchiwizowane
        /// </summary>
        Past,
        /// <summary>
        /// Stan kolejki archwium, które zostało usunięte
        /// </summary>
        Removed
    }
}
