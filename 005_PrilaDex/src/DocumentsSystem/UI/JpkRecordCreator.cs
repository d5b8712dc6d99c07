/*
 * Turns a stored report record into a JpkReport for display by copying its fields one to one. The
 * overload that takes a JpkReportRecord wraps it in JpkInFiles and hands it to the
 * IJpkReportRecord overload, so both go through one switch on SystemCode. The two V7 codes get a
 * JpkVat7Report, which also carries a period kind and three extra flags; every other code gets a
 * plain JpkReport with the shared fields only.
 */
using System;
using PrilaDex.JPK.ApplicationLayer.Domain;
using PrilaDex.JpkReports.Documents.UI.Controls;
using PrilaDex.ElectronicTaxDeclarations;
using Symfonia.Common.Defs;
using System.IO;

namespace PrilaDex.DocumentsSystem.UI
{
    public static class JpkRecordCreator
    {
        public static JpkReport CreateJpkReport(IJpkReportRecord record)
        {
            // The match is exact and case-sensitive, so a code in other casing falls to the
            // default branch and loses the V7-only fields.
            switch (record.SystemCode)
            {
                case "JPK_V7M":
                case "JPK_V7K":
                    JpkVat7Report report_v7 = new JpkVat7Report();
                    report_v7.ControlType = record.Control;
                    report_v7.CreatedDate = record.CreatedDate;
                    // The stored file name has no extension; for FilePath C:\out and FileName r1
                    // the link becomes C:\out\r1.xml.
                    report_v7.HyperLink = Path.Combine(record.FilePath, record.FileName) + ".xml";
                    report_v7.FromDate = record.FromDate;
                    report_v7.ToDate = record.ToDate;
                    report_v7.FormCode = record.FormCode;
                    report_v7.FormVariant = record.FormVariant;
                    report_v7.SystemCode = record.SystemCode;
                    report_v7.Module = FEnvironment.Commons.ClientId;
                    report_v7.SubmittingPurpose = record.SubmittingPurpose;
                    report_v7.Sequence = record.Sequence;
                    report_v7.TaxPayerNip = record.TaxPayerNip;
                    report_v7.TaxPayerName = record.TaxPayerName;
                    // Enum.GetName gives null when the stored number is not a defined
                    // AuthorizationType member.
                    report_v7.Authorization = Enum.GetName(typeof(AuthorizationType), record.Authorization);
                    report_v7.MetadataHyperLink = record.MetadataFilename;
                    report_v7.SignedMetadataHyperLink = record.SignedMetadataFilename;
                    // Only reached with one of the two V7 codes, so the helper's None result never
                    // applies here.
                    report_v7.PeriodKind = GetJPKVAT7PreiodKindFromCode(record.SystemCode);
                    report_v7.ContainsDeclaration = record.ContainsDeclaration;
                    report_v7.ContainsEvidence = record.ContainsEvidence;
                    report_v7.IsNaturalPerson = record.IsNaturalPerson;
                    return report_v7;
                default:
                    JpkReport report = new JpkReport();
                    report.ControlType = record.Control;
                    report.CreatedDate = record.CreatedDate;
                    report.HyperLink = Path.Combine(record.FilePath, record.FileName) + ".xml";
                    report.FromDate = record.FromDate;
                    report.ToDate = record.ToDate;
                    report.FormCode = record.FormCode;
                    report.FormVariant = record.FormVariant;
                    report.SystemCode = record.SystemCode;
                    report.Module = FEnvironment.Commons.ClientId;
                    report.SubmittingPurpose = record.SubmittingPurpose;
                    report.Sequence = record.Sequence;
                    report.TaxPayerNip = record.TaxPayerNip;
                    report.TaxPayerName = record.TaxPayerName;
                    report.Authorization = Enum.GetName(typeof(AuthorizationType), record.Authorization);
                    report.MetadataHyperLink = record.MetadataFilename;
                    report.SignedMetadataHyperLink = record.SignedMetadataFilename;
                    return report;
            }
        }
        public static JpkReport CreateJpkReport(JpkReportRecord record)
        {
            return CreateJpkReport(new JpkInFiles(record));
        }
        /// <summary>
        /// Maps a V7 system code to its period kind; any other code, null included, yields None
        /// rather than an exception.
        /// </summary>
        private static JPKVAT7PreiodKind GetJPKVAT7PreiodKindFromCode(string code)
        {
            switch (code)
            {
                case "JPK_V7K": return JPKVAT7PreiodKind.Quarterly;
                case "JPK_V7M": return JPKVAT7PreiodKind.Monthly;
                default: return JPKVAT7PreiodKind.None;
            }
        }
    }
}
