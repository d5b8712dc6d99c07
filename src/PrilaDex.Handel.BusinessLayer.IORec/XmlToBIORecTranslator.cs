// Turns the data XML of a sale document (as the metadata forms hold it) into the host's script text that
// 001 BaseDocumentDataOperationsServiceWithGUI shows, runs and extends: a function FillIORec() that builds a
// BIORec record, which the appended procedures hand to BFunkcja.ImportSP. The record fields and sections
// are those 001 IORecService writes for the same document properties; the script's form (typed Sub ...
// EndSub, Dispatch objects from xFactory, method calls) is the one of the procedures the callers append.
// The value of the function is given by assignment to its name (the script's return form is not shown).
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text;
using System.Xml.Linq;

namespace PrilaDex.Handel.BusinessLayer.IORec
{
    public static class XmlToBIORecTranslator
    {
        private const string Indent = "    ";

        // Document element -> record field (IORecService: PrepareIoRecBaseDocument, PrepareIoRecDoc_SaleBaseDocument).
        private static readonly (string Element, string Field)[] DocumentFields =
        {
            ("Id", "id"), ("DocumentTypeShortcut", "typDk"), ("DocumentNumerationShortcut", "seria"),
            ("Marker", "znacznik"), ("DocumentNumber", "kod"), ("SeriesNo", "numerWSerii"), ("Description", "opis"),
            ("AccountingPattern", "schematKs"), ("ReservationType", "rezerwacja"), ("IssueDate", "dataWystawienia"),
            ("OperationDate", "dataSprzedazy"), ("RecipientPerson", "odebranyPrzez"), ("PriceTypeId", "typCeny"),
            ("PriceKind", "rodzajCeny"), ("CalculateVatMethod", "naliczanieVAT"), ("Currency", "waluta"),
            ("ExchangeRate", "kurs"), ("InRegisterDate", "dataRejestrVAT"), ("PaymentDeadline", "terminPlatnosci"),
            ("PublishInventoryDocumentMode", "trybRozliczenia"), ("SplitPayment", "splitPayment"),
            ("IsSmeProcedure", "procedura_SME"), ("ExchangeRatePIT", "kursDoch"), ("JPK_V7", "jpk_v7"),
        };

        // Position element -> record field (IORecService: PrepareIoRecBasePositions, PrepareIoRecDoc_SaleBasePosition).
        private static readonly (string Element, string Field)[] PositionFields =
        {
            ("Id", "id"), ("UserOrdinalNumber", "LpNew"), ("UnitOfMeasurement", "jednostkaMiary"), ("Quantity", "ilosc"),
            ("ReservationType", "rezerwacja"), ("AccountingPattern", "schematKs"), ("PriceTypeId", "typCeny"),
            ("Price", "cena"), ("Value", "wartosc"), ("OO", "odwrotneObc"), ("CodePKWIU", "PKWiU"), ("VatUE", "VATUE"),
            ("ServiceExport", "eksportUslug"), ("VatRegister", "rejestrVAT"), ("JPK_V7", "JPK_V7"),
            ("ServiceExpense", "koszt"),
        };

        /// <summary>
        /// Empty fields and an Id of 0 (a new document or position) are left out, as IORecService leaves them.
        /// </summary>
        public static string TranslateSaleInvoice(string xmlDataMetadata)
        {
            var root = XDocument.Parse(xmlDataMetadata).Root;
            var script = new StringBuilder();
            script.AppendLine("Dispatch Sub FillIORec()");
            script.AppendLine(Indent + "Dispatch rec = xFactory.NewObject(\"BIORec\")");
            script.AppendLine(Indent + "rec.Clear()");
            AppendFields(script, root, DocumentFields);
            AppendSetField(script, "DocumentPreparedByMetadata", "1");

            var positions = root.Element("DocumentPositions")?.Elements() ?? Enumerable.Empty<XElement>();
            foreach (var position in positions)
            {
                script.AppendLine(Indent + "rec.BeginSection(\"Pozycja dokumentu\")");
                AppendFields(script, position, PositionFields);
                var positionDescription = position.Element("Description")?.Value;
                if (!string.IsNullOrEmpty(positionDescription))
                {
                    script.AppendLine(Indent + "rec.BeginSection(\"Nazwa_Dl\")");
                    AppendSetField(script, "opis", Quote(positionDescription));
                    script.AppendLine(Indent + "rec.EndSection()");
                }
                script.AppendLine(Indent + "rec.EndSection()");
            }

            script.AppendLine(Indent + "FillIORec = rec");
            script.AppendLine("EndSub");
            return script.ToString();
        }

        private static void AppendFields(StringBuilder script, XElement source, IEnumerable<(string Element, string Field)> fields)
        {
            foreach (var (element, field) in fields)
            {
                var value = source.Element(element);
                if (value == null || value.HasElements || string.IsNullOrEmpty(value.Value) || (element == "Id" && value.Value == "0"))
                {
                    continue;
                }

                AppendSetField(script, field, ToScriptValue(value.Value));
            }
        }

        private static void AppendSetField(StringBuilder script, string field, string scriptValue)
            => script.AppendLine($"{Indent}rec.SetField(\"{field}\", {scriptValue})");

        /// <summary>
        /// Flags go as "1"/"0" and dates as yyyy-MM-dd strings (IORecService's forms); numbers as they are; other text quoted.
        /// </summary>
        private static string ToScriptValue(string value)
        {
            if (bool.TryParse(value, out var flag))
            {
                return flag ? "\"1\"" : "\"0\"";
            }

            if (decimal.TryParse(value, NumberStyles.Number, CultureInfo.InvariantCulture, out var number))
            {
                return number.ToString(CultureInfo.InvariantCulture);
            }

            if (value.Length >= 10 && value[4] == '-' && DateTime.TryParse(value, CultureInfo.InvariantCulture, DateTimeStyles.RoundtripKind, out var date))
            {
                return Quote(date == default ? string.Empty : date.ToString("yyyy-MM-dd"));
            }

            return Quote(value);
        }

        private static string Quote(string text) => "\"" + text.Replace("\"", "\"\"") + "\"";
    }
}
