/*
 * Reads the header fields and the first taxpayer and first remitter from a declaration's XML
 * without a schema. Every lookup goes through Child, which compares local names among direct
 * children only, and Text, which trims the found element's text or gives null. Missing or
 * unparsable numbers come back as 0, dates as null and the purpose as None, so odd content never
 * throws. The ref overload finds the document, calls the out overload, then adds the statement and
 * the system code.
 */
using System;
using System.Globalization;
using System.Linq;
using System.Xml;

namespace PrilaDex.ElectronicTaxDeclarations
{
    /// <summary>
    /// Reads the header (form code and variant, purpose, tax office, period) and the subjects (payer, remitter) of an
    /// electronic tax declaration's XML. Elements are matched by local name, so any schema namespace is read.
    /// </summary>
    public static class EtdXmlParser
    {
        public static void GetTaxDeclarationData(XmlDocument docXml, out string formCode, out short formVariant, out FormSubmittingPurpose submittingPurpose,
            out string taxOfficeCode, out DateTime? fromDate, out DateTime? toDate, out int year, out short month, out short quarter, out string forPeriod,
            out ITaxPayer taxPayer, out ITaxPayer taxRemitter)
        {
            if (docXml?.DocumentElement == null)
                throw new ArgumentNullException(nameof(docXml));
            // Files without a Naglowek element have their header fields read directly from the
            // root.
            XmlElement header = Child(docXml.DocumentElement, "Naglowek") ?? docXml.DocumentElement;

            formCode = Text(header, "KodFormularza");
            // A missing element gives null text, TryParse fails and the value stays 0; the same
            // holds for the numbers below.
            short.TryParse(Text(header, "WariantFormularza"), out formVariant);
            int.TryParse(Text(header, "CelZlozenia"), out int purpose);
            // Only 0, 1 and 2 are defined, so "3", text that is not a number, or an absent element
            // all end as None; the alias names share these values.
            submittingPurpose = Enum.IsDefined(typeof(FormSubmittingPurpose), purpose) ? (FormSubmittingPurpose)purpose : FormSubmittingPurpose.None;
            taxOfficeCode = Text(header, "KodUrzedu");
            fromDate = Date(Text(header, "OkresOd"));
            toDate = Date(Text(header, "OkresDo"));
            int.TryParse(Text(header, "Rok"), out year);
            short.TryParse(Text(header, "Miesiac"), out month);
            short.TryParse(Text(header, "Kwartal"), out quarter);

            // Month wins over quarter: year 2023 with month 3 gives "03/2023", with only quarter 2
            // "2/2023", with neither "2023". Without a year, the two dates are written as
            // yyyy-MM-dd joined by " - ", and a missing date prints as empty text.
            if (year > 0)
                forPeriod = month > 0 ? string.Format(CultureInfo.InvariantCulture, "{0:00}/{1}", month, year)
                    : quarter > 0 ? string.Format(CultureInfo.InvariantCulture, "{0}/{1}", quarter, year)
                    : year.ToString(CultureInfo.InvariantCulture);
            else
                forPeriod = fromDate.HasValue || toDate.HasValue
                    ? string.Format(CultureInfo.InvariantCulture, "{0:yyyy-MM-dd} - {1:yyyy-MM-dd}", fromDate, toDate)
                    : null;

            taxPayer = null;
            taxRemitter = null;
            // Only direct children of the root whose local name starts with "Podmiot" are read, in
            // document order.
            foreach (XmlElement subject in docXml.DocumentElement.ChildNodes.OfType<XmlElement>().Where(e => e.LocalName.StartsWith("Podmiot", StringComparison.Ordinal)))
            {
                string role = subject.GetAttribute("rola");
                // A missing rola attribute reads as empty text and so as a taxpayer; both
                // spellings of the remitter role match, ignoring case.
                bool remitter = role.StartsWith("P\u0142atnik", StringComparison.OrdinalIgnoreCase) || role.StartsWith("Platnik", StringComparison.OrdinalIgnoreCase);
                ITaxPayer read = ReadSubject(subject, remitter ? TaxPayerRole.TaxRemitter : TaxPayerRole.TaxPayer);
                if (read == null)
                    continue;
                // The first subject read for each role is kept, and later ones with the same role
                // are ignored.
                if (remitter)
                    taxRemitter = taxRemitter ?? read;
                else
                    taxPayer = taxPayer ?? read;
            }
        }

        private static ITaxPayer ReadSubject(XmlElement subject, TaxPayerRole role)
        {
            // When a subject holds both kinds of person, the natural person is taken.
            XmlElement person = Child(subject, "OsobaFizyczna");
            if (person != null)
                return new NaturalPerson(role, Text(person, "NIP"), Text(person, "ImiePierwsze"), Text(person, "Nazwisko"),
                    Date(Text(person, "DataUrodzenia")), Text(person, "PESEL"));
            XmlElement entity = Child(subject, "OsobaNiefizyczna");
            if (entity != null)
                return new LegalEntity(role, Text(entity, "NIP"), Text(entity, "PelnaNazwa"), Text(entity, "REGON"));
            return null;
        }

        private static XmlElement Child(XmlElement parent, string localName)
            => parent.ChildNodes.OfType<XmlElement>().FirstOrDefault(e => e.LocalName == localName);

        private static string Text(XmlElement parent, string localName)
            => Child(parent, localName)?.InnerText.Trim();

        /// <summary>
        /// Only the exact yyyy-MM-dd form parses; dotted or day-first text, or null, gives null.
        /// </summary>
        private static DateTime? Date(string text)
            => DateTime.TryParseExact(text, "yyyy-MM-dd", CultureInfo.InvariantCulture, DateTimeStyles.None, out DateTime date) ? date : (DateTime?)null;

        /// <summary>
        /// The header and subjects of a declaration as the declaration view reads them, with the taxpayer's statement
        /// (Pouczenia) and the form's system code (kodSystemowy of KodFormularza) as its creator; the node is the
        /// declaration's document or any node of it.
        /// </summary>
        public static void GetTaxDeclarationData(XmlNode declarationXml, ref string detailZealousnessStatement, ref short formVariant,
            ref FormSubmittingPurpose submittingPurpose, ref string formCode, ref DateTime? fromDate, ref DateTime? toDate, ref int year,
            ref short quarter, ref short month, ref string creator, ref ITaxPayer taxPayer, ref ITaxPayer taxRemitter)
        {
            // An XmlDocument has no OwnerDocument, so it is tested first; a null node reaches the
            // out overload and throws there.
            XmlDocument docXml = declarationXml as XmlDocument ?? declarationXml?.OwnerDocument;
            // The ref arguments passed on as out are overwritten even when their elements are
            // absent; the office code and the period text are dropped.
            GetTaxDeclarationData(docXml, out formCode, out formVariant, out submittingPurpose, out _, out fromDate, out toDate, out year,
                out month, out quarter, out _, out taxPayer, out taxRemitter);
            // The statement keeps the caller's value only when Pouczenia is absent, and the
            // creator also keeps it when kodSystemowy is empty.
            detailZealousnessStatement = Text(docXml.DocumentElement, "Pouczenia") ?? detailZealousnessStatement;
            XmlElement header = Child(docXml.DocumentElement, "Naglowek") ?? docXml.DocumentElement;
            string systemCode = Child(header, "KodFormularza")?.GetAttribute("kodSystemowy");
            creator = string.IsNullOrEmpty(systemCode) ? creator : systemCode;
        }
    }
}
