using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;
using PrilaDex.Documents;
using PrilaDex.Documents.Services;
using PrilaDex.DocumentsSystem;
using PrilaDex.DocumentsSystem.DocumentsHierarchy;
using Symfonia.Common.DAL;
using Symfonia.Common.Defs;

namespace PrilaDex.JpkReports.Documents
{
    /// <summary>
    /// Reads stored JPK reports: the documents of the JPK type that meet conditions on the report's values (kept
    /// among the document's properties under the report's property names), each made a JpkReport again.
    /// </summary>
    public class JpkReportProvider
    {
        protected virtual Guid TypeGuid => Types.Jpk.Guid;

        protected virtual JpkReport NewReport() => new JpkReport();

        /// <summary>The stored reports of the provider's type that meet all the conditions.</summary>
        public IResult GetDocuments(out IList<IDocument> documents, ICondition[] conditions)
        {
            var result = new CResult(GetType().Name + ".GetDocuments");
            documents = new List<IDocument>();
            try
            {
                IDREnumerable<DBDocument> stored = null;
                var all = new List<ICondition> { new DocumentsCondition(DocumentDataColumn.TypeGuid, TypeGuid) };
                all.AddRange(conditions.Where(c => c != null));
                if (result.Check(FDocuments.GetDocuments(ref stored, all.ToArray())).Error)
                    return result;
                if (stored != null)
                    foreach (DBDocument document in stored)
                        documents.Add(CreateDocument(document));
            }
            catch (Exception ex)
            {
                result.Add(ex);
            }
            return result;
        }

        /// <summary>The report a stored document holds: its identifier, values, subjects and attachments.</summary>
        public IDocument CreateDocument(IDocument document)
        {
            if (document == null || document is JpkReport)
                return document;
            JpkReport report = NewReport();
            report.Id = document.Id;
            report.Number = document.Number;
            report.IssueDate = document.IssueDate;
            report.Description = document.Description;
            report.PoohDocumentUUID = document.PoohDocumentUUID;
            foreach (IAttachment attachment in document.Attachments)
                report.AddAttachment(attachment);
            foreach (IDocumentSubject subject in document.Subjects)
                report.AddSubject(subject);
            if (document is DBDocument stored)
                foreach (var pair in stored.Properties)
                {
                    report.Properties[pair.Key] = pair.Value;
                    PropertyInfo property = report.GetType().GetProperty(pair.Key, BindingFlags.Public | BindingFlags.Instance);
                    if (property != null && property.CanWrite && pair.Value != null)
                        property.SetValue(report, _Parse(pair.Value, property.PropertyType));
                }
            return report;
        }

        /// <summary>Reports of one of the system codes (JPK_VAT, JPK_FA ...).</summary>
        public ICondition GetSystemCodesCondition(IEnumerable<string> systemCodes)
            => new DocumentFeatureCondition(new PropertyColumn(nameof(JpkReport.SystemCode)), SSOperationType.In, systemCodes.ToList());

        /// <summary>Reports whose period starts as the operation tells against the date.</summary>
        public ICondition GetFromDateCondition(DateTime date, SSOperationType operation)
            => new DocumentFeatureCondition(new PropertyColumn(nameof(JpkReport.FromDate)), operation, _Text(date));

        /// <summary>Reports whose period ends as the operation tells against the date.</summary>
        public ICondition GetToDateCondition(DateTime date, SSOperationType operation)
            => new DocumentFeatureCondition(new PropertyColumn(nameof(JpkReport.ToDate)), operation, _Text(date));

        /// <summary>Dates are kept as round-trip text, which sorts as the dates do.</summary>
        private static string _Text(DateTime date) => date.ToString("o", CultureInfo.InvariantCulture);

        private static object _Parse(string value, Type type)
        {
            Type target = Nullable.GetUnderlyingType(type) ?? type;
            if (target == typeof(string)) return value;
            if (target == typeof(DateTime)) return DateTime.Parse(value, CultureInfo.InvariantCulture, DateTimeStyles.RoundtripKind);
            if (target == typeof(Guid)) return new Guid(value);
            if (target.IsEnum) return Enum.Parse(target, value);
            if (typeof(IConvertible).IsAssignableFrom(target)) return Convert.ChangeType(value, target, CultureInfo.InvariantCulture);
            return null;
        }

        /// <summary>A report value kept among the document's properties under its own name.</summary>
        private sealed class PropertyColumn : DocumentFeatureColumn
        {
            private readonly string name;

            public PropertyColumn(string name) : base(Guid.Empty, Guid.Empty)
            {
                this.name = name;
            }

            public override string PropertyName => name;
        }
    }

    /// <summary>Reads stored JPK_V7M/JPK_V7K reports.</summary>
    public class JpkVat7ReportProvider : JpkReportProvider
    {
        protected override Guid TypeGuid => Types.Jpk.JpkVat7.Guid;

        protected override JpkReport NewReport() => new JpkVat7Report();
    }
}
