/*
 * ReadJpkFileInfo loads the whole file, then fills a JpkReportRecord one field at a time. The
 * Child and Text helpers look only at direct children, matched by local name, and return null for
 * a missing parent or element. As a result, a missing element leaves its field at its default
 * instead of throwing. Every value is parsed with TryParse, so malformed text is skipped in the
 * same way.
 */
using System;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Xml;

namespace PrilaDex.JPK.ApplicationLayer.Domain
{
    /// <summary>
    /// Reads what the list of JPK reports shows from a JPK file's header (Naglowek) and subject
    /// (Podmiot1): form code, system code and variant, purpose, creation time, period (DataOd/DataDo,
    /// or Rok/Miesiac of a JPK_V7), tax office, the taxpayer's NIP and name, and whether a JPK_V7
    /// holds a declaration and an evidence part. Elements are found by local name, whatever the
    /// schema version's namespace.
    /// </summary>
    public class JpkReadersGroup
    {
        /// <summary>The record of the file, or null when the file is not a JPK report (no Naglowek).</summary>
        public JpkReportRecord ReadJpkFileInfo(string jpkPath)
        {
            // A missing file or malformed XML throws from Load below.
            if (string.IsNullOrEmpty(jpkPath))
                throw new ArgumentNullException("jpkPath");

            // A null XmlResolver keeps Load from fetching external DTDs or entities.
            var doc = new XmlDocument { XmlResolver = null };
            doc.Load(jpkPath);
            XmlElement root = doc.DocumentElement;
            XmlElement header = Child(root, "Naglowek");
            if (header == null)
                return null;

            // For example, "C:\jpk\a.xml" gives "C:\jpk" and "a".
            var record = new JpkReportRecord
            {
                FilePath = Path.GetDirectoryName(jpkPath),
                FileName = Path.GetFileNameWithoutExtension(jpkPath)
            };

            XmlElement formCode = Child(header, "KodFormularza");
            if (formCode != null)
            {
                record.FormCode = formCode.InnerText.Trim();
                // GetAttribute gives an empty string when kodSystemowy is absent, and the value is
                // not trimmed.
                record.SystemCode = formCode.GetAttribute("kodSystemowy");
            }
            short variant;
            if (short.TryParse(Text(header, "WariantFormularza"), out variant))
                record.FormVariant = variant;
            int purpose;
            // The IsDefined check leaves SubmittingPurpose unset instead of casting a number that
            // the enum does not define.
            if (int.TryParse(Text(header, "CelZlozenia"), out purpose) && Enum.IsDefined(typeof(JpkSubmittingPurpose), purpose))
                record.SubmittingPurpose = (JpkSubmittingPurpose)purpose;
            DateTime created;
            // A time without an offset is taken as UTC, and every time is then shown in local
            // time.
            if (DateTime.TryParse(Text(header, "DataWytworzeniaJPK"), CultureInfo.InvariantCulture, DateTimeStyles.AdjustToUniversal | DateTimeStyles.AssumeUniversal, out created))
                record.CreatedDate = created.ToLocalTime();

            DateTime from, to;
            int year, month;
            // Only the yyyy-MM-dd form is accepted; any other form leaves the date unset.
            if (DateTime.TryParseExact(Text(header, "DataOd"), "yyyy-MM-dd", CultureInfo.InvariantCulture, DateTimeStyles.None, out from))
                record.FromDate = from;
            if (DateTime.TryParseExact(Text(header, "DataDo"), "yyyy-MM-dd", CultureInfo.InvariantCulture, DateTimeStyles.None, out to))
                record.ToDate = to;
            // When Rok and Miesiac are present, they overwrite DataOd/DataDo. For example, month 2
            // of a leap year gives the 1st; AddMonths(1) gives the 1st of March, and one day less
            // gives the 29th. A year outside 1–9999 makes the DateTime constructor throw.
            if (int.TryParse(Text(header, "Rok"), out year) && int.TryParse(Text(header, "Miesiac"), out month) && month >= 1 && month <= 12)
            {
                record.FromDate = new DateTime(year, month, 1);
                record.ToDate = record.FromDate.AddMonths(1).AddDays(-1);
            }

            XmlElement subject = Child(root, "Podmiot1");
            if (subject != null)
            {
                XmlElement person = Child(subject, "OsobaFizyczna");
                // OsobaFizyczna is checked first, so a subject holding both kinds is read as a
                // person.
                XmlElement entity = Child(subject, "OsobaNiefizyczna") ?? Child(subject, "IdentyfikatorPodmiotu");
                if (person != null)
                {
                    record.OsobaFizyczna = true;
                    record.TaxPayerNip = Text(person, "NIP");
                    // Missing name parts are dropped, so if both are absent, TaxPayerName is an
                    // empty string, not null.
                    record.TaxPayerName = string.Join(" ", new[] { Text(person, "ImiePierwsze"), Text(person, "Nazwisko") }.Where(s => !string.IsNullOrEmpty(s)));
                    record.Email = Text(person, "Email");
                }
                else if (entity != null)
                {
                    record.TaxPayerNip = Text(entity, "NIP");
                    record.TaxPayerName = Text(entity, "PelnaNazwa");
                    record.Email = Text(entity, "Email");
                }
            }

            // Only direct children of the root count.
            record.ContainsDeclaration = Child(root, "Deklaracja") != null;
            record.ContainsEvidence = Child(root, "Ewidencja") != null;
            // Every returned record starts as New.
            record.InternalState = JpkStatus.New;
            return record;
        }

        private static XmlElement Child(XmlElement parent, string localName)
        {
            if (parent == null)
                return null;
            // FirstOrDefault keeps the first match when the same name repeats.
            return parent.ChildNodes.OfType<XmlElement>().FirstOrDefault(e => e.LocalName == localName);
        }

        private static string Text(XmlElement parent, string localName)
        {
            XmlElement element = Child(parent, localName);
            // InnerText joins the text of all descendants.
            return element != null ? element.InnerText.Trim() : null;
        }
    }
}
