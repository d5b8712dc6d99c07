/*
 * Builds Polish messages for conflicts between the quantity of a document position and related
 * documents. One case is a quantity already fulfilled by another document; the others are a
 * minimum set by a warehouse document and a maximum set by a trade document. The two bound methods
 * pass a relatedToTrade flag to GetQuantityMessage, which picks the document kind and the verb.
 * Both that method and PositionAlreadyCompleted call GetUnitMessage to add the quantity in the
 * position's own unit when it differs from the evidence unit.
 */
using System.Diagnostics.CodeAnalysis;
using System.Text;

namespace PrilaDex.Handel.ApplicationLayer.Documents.Consts
{
    [ExcludeFromCodeCoverage]
    public static class QuantityChangeMessages
    {
        /// <summary>
        /// isError chooses between "cannot be smaller" and "should not be smaller" in the last
        /// sentence. completedEvidenceQuantity is printed with the default decimal format, not the
        /// #,##0.#### pattern used elsewhere.
        /// </summary>
        public static string PositionAlreadyCompleted(string ordinalNumber, string productName, decimal completedEvidenceQuantity, string evidenceUnitOfMeasurement, decimal? quantity, string unitOfMeasurement, string documentDescription, bool isError)
        {
            return $"Pozycja nr {ordinalNumber} zawierająca towar o kodzie {productName} " +
                   $"została zrealizowana przez dokument {documentDescription} w ilości {completedEvidenceQuantity} {evidenceUnitOfMeasurement}{GetUnitMessage(evidenceUnitOfMeasurement, quantity, unitOfMeasurement)}. " +
                   (isError
                       ? $"Ilość w tej pozycji nie może być mniejsza od ilości zrealizowanej."
                       : $"Ilość w tej pozycji nie powinna być mniejsza od ilości zrealizowanej.");
        }

        /// <summary>
        /// relatedToTrade is false here, so the text names a warehouse document ("magazynowym") and
        /// says the quantity may not be lower than the bound.
        /// </summary>
        public static string MinQuantityPositionRelatedToInventory(decimal minEvidenceQuantity, string evidenceUnitOfMeasurement, decimal? minQuantity = null, string unitOfMeasurement = null, bool unitOfMeasurementChanged = false)
        {
            return GetQuantityMessage(minEvidenceQuantity, evidenceUnitOfMeasurement, minQuantity, unitOfMeasurement, false, unitOfMeasurementChanged);
        }

        /// <summary>
        /// relatedToTrade is true here, so the text names a trade document ("handlowym") and says
        /// the quantity may not exceed the bound.
        /// </summary>
        public static string MaxQuantityPositionRelatedToTrade(decimal maxEvidenceQuantity, string evidenceUnitOfMeasurement, decimal? maxQuantity = null, string unitOfMeasurement = null, bool unitOfMeasurementChanged = false)
        {
            return GetQuantityMessage(maxEvidenceQuantity, evidenceUnitOfMeasurement, maxQuantity, unitOfMeasurement, true, unitOfMeasurementChanged);
        }

        private static string GetQuantityMessage(decimal evidenceQuantity, string evidenceUnitOfMeasurement, decimal? quantity = null, string unitOfMeasurement = null, bool relatedToTrade = true, bool unitOfMeasurementChanged = false)
        {
            var message = new StringBuilder();

            // AppendLine ends the first sentence with Environment.NewLine, so the limit appears on
            // its own line.
            message.AppendLine($"Bieżący dokument związany jest z dokumentem {(relatedToTrade ? "handlowym" : "magazynowym")}.");
            // The #,##0.#### format groups thousands and keeps at most four decimals, dropping
            // trailing zeros; separators come from the current culture, so 1234.50 appears as
            // 1234.5 with grouping.
            message.Append($"Ilość w bieżącej pozycji nie może {(relatedToTrade ? "przekroczyć" : "być mniejsza niż")} {evidenceQuantity:#,##0.####} {evidenceUnitOfMeasurement}");
            if (quantity.HasValue && unitOfMeasurement != evidenceUnitOfMeasurement)
            {
                message.Append(GetUnitMessage(evidenceUnitOfMeasurement, quantity, unitOfMeasurement));
            }
            // The full stop is added after the optional unit part, so it ends the sentence in both
            // cases.
            message.Append(".");
            if (unitOfMeasurementChanged)
            {
                message.Append(" Zmiana jednostki miary spowodowałaby błędną wartość ilości.");
            }

            return message.ToString();
        }

        /// <summary>
        /// The unit check uses ordinal string inequality, so "szt" and "SZT" count as different
        /// units. For example, quantity 12 in unit "szt" against evidence unit "kg" gives " (12
        /// szt)", with a leading space. When there is no quantity or the units match, the result is
        /// an empty string.
        /// </summary>
        private static string GetUnitMessage(string evidenceUnitOfMeasurement, decimal? quantity = null, string unitOfMeasurement = null)
        {
            return quantity.HasValue && unitOfMeasurement != evidenceUnitOfMeasurement
                ? $" ({quantity:#,##0.####} {unitOfMeasurement})"
                : "";
        }
    }
}
