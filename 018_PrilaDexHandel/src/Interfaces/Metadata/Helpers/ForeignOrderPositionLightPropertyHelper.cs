namespace PrilaDex.Handel.Interfaces.Metadata.Helpers
{
    /// <summary>
    /// Helper służący do zmniejszania ilości wysyłanych danych i zwiększania szybkości przeliczania lub edycji danego dokumentu.
    /// </summary>
    public static class ForeignOrderPositionLightPropertyHelper
    {
        /// <summary>
        /// Only the gross value fields are needed when the foreign-order line is recalculated.
        /// </summary>
        public readonly static string[] ValueGrossProperties = { "ValueGross", "AdvanceInvoiceValueGross" };
    }
}
