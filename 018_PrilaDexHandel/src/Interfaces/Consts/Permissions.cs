namespace PrilaDex.Handel.Interfaces.Consts
{
    /// <summary>
    /// Statyczna klasa w której definiuje się Id uprawnień. Jedno pole stringowe zawiera identyfikatory uprawnienia dla poszczególnych wersji programu,
    /// w postaci par 'wersja':'id' rozdzielonych przecinkiem.
    /// Np: <see cref="CreateHandelDocumentWithCashRegistry"/> = { 'Symfonia':'0','SymfoniaERP':'HMF2281' }
    /// </summary>
    public static class Permissions
    {
        /// <summary>
        /// Tworzenie dokumentów handlowych AS oraz AZ z pozycją kasy zasilającej.
        /// </summary>
        public const string CreateHandelDocumentWithCashRegistry = "{'Symfonia':'0','SymfoniaERP':'HMF2281'}";
        /// <summary>
        /// Tworzenie dokumentów handlowych AS oraz AZ z opcją "zastrzeż do przelewu".
        /// </summary>
        public const string CreateHandelDocumentWithBankRegistry = "{'Symfonia':'0','SymfoniaERP':'HMF2282'}";
        /// <summary>
        /// Tworzenie dokumentów handlowych AS oraz AZ z opcją "zapłacone innym kanałem"
        /// </summary>
        public const string CreateHandelDocumentWithOtherRegistry = "{'Symfonia':'0','SymfoniaERP':'HMF2283'}";
    }
}
