namespace PrilaDex.Handel.Interfaces.DTO
{
    /// <summary>
    /// Określa typy tranformacji dokumentu
    /// </summary>
    public enum DocumentTransformationType : short
    {
        /// <summary>
        /// Polegajacy na zmianie typu dokumentu, bez zmiany identyfikatora i bez zmiany numeru dokumentu
        /// </summary>
        TypeChange = 0,
        /// <summary>
        /// Polegajacy na stworzeniu nowego dokumentu na podstawie istniejącego, z nową numeracją.
        /// </summary>
        DocumentGeneration = 1
    }
}
