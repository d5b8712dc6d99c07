namespace PrilaDex.Handel.Interfaces.Consts
{
    /// <summary>
    /// Statyczna klasa z przechowująca stałe typy rejestrów.
    /// </summary>
    public static class RegistryTypes
    {
        /// <summary>
        /// Registry type codes stored as integers. Cash is 0, so a default int reads as a cash
        /// registry. Existing values must not be renumbered, because the numbers themselves are
        /// what gets stored.
        /// </summary>
        public const int Cash = 0;
        public const int Transfer = 1;
        public const int Other = 2;
    }
}
