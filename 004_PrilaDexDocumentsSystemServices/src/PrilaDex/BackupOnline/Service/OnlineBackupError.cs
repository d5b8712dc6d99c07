namespace PrilaDex.BackupOnline.Service
{
    /// <summary>
    /// Error categories reported by online backup; General is used when no more specific category
    /// applies.
    /// </summary>
    public enum OnlineBackupError
    {
        /// <summary>
        /// Nie sprecyfikowany błąd
        /// </summary>
        General,
        /// <summary>
        /// Błąd połączenia z serwerem
        /// </summary>
        Connection,
        /// <summary>
        /// Błąd autoryzacji użytkownika na serwerze
        /// </summary>
        Authentication,
        /// <summary>
        /// Błąd uprawnień
        /// </summary>
        InsufficientPrivileges,
        /// <summary>
        /// Brak partnerskiej instalacji sage
        /// </summary>
        Package,
        /// <summary>
        /// Błąd przesyłania kopii
        /// </summary>
        Upload,
        /// <summary>
        /// Zabrakło miejsca na repozytorium archiwum
        /// </summary>
        Size
    }
}
