namespace PrilaDex.DocumentsSystem.UI
{
    /// <summary>Texts of the errors the documents list raises while it builds its filters.</summary>
    internal static class ExceptionRes
    {
        /// <summary>{0}: symbol of the classification dimension the feature names.</summary>
        internal static string ExtendedFeatureNotFound => "Nie znaleziono cechy rozszerzonej o symbolu '{0}' w klasyfikacjach typu dokumentów.";

        internal static string LastOperatorAvailableOnlyToDate => "Operator 'ostatnie' jest dostępny tylko dla cech typu data.";

        /// <summary>{0}: the filter operator, {1}: the count of values it takes, {2}: the count given.</summary>
        internal static string ValueCountMismatch => "Operator '{0}' wymaga liczby wartości: {1}, podano: {2}.";
    }
}
