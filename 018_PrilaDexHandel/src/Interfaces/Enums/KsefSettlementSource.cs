namespace PrilaDex.Handel.Interfaces.Enums
{
    /// <summary>
    /// Shows whether a settlement came from the system or was added by the user.
    /// </summary>
    public enum KsefSettlementSource
    {
        /// <summary>
        /// rozliczenie wygenerowane przez system
        /// </summary>
        SystemGenerated = 0,
        /// <summary>
        /// rozliczenie dodane przez użytkownika
        /// </summary>
        UserAdded = 1
    }
}
