using System;
using System.Collections.Generic;
using PrilaDex.Documents;
using PrilaDex.Documents.Services;
using PrilaDex.ElectronicTaxDeclarations;
using PrilaDex.JPK.ApplicationLayer.Domain;
using Symfonia.Common.Defs;

namespace PrilaDex.DocumentsSystem
{
    /// <summary>
    /// JPK report document built from a stored report record: the file's header (form, period,
    /// taxpayer, purpose), its files on disk and its sending state; the taxpayer and UPO are kept
    /// among the document's subjects and attachments.
    /// </summary>
    public class JpkReport : PrilaDex.DocumentsSystem.Document, IJpkReport, IUpoConfirmable
    {
        private IDocumentSubject taxPayer;
        private IAttachment upo;

        public JpkReport() : this(new CIdentifier(DocumentsHierarchy.Types.Jpk.Guid)) { }

        /// <summary>A new report of the JPK type given (a kind of JPK report).</summary>
        protected JpkReport(IIdentifier typeId) : base(typeId)
        {
        }

        public ControlType ControlType { get; set; }
        public DateTime? FromDate { get; set; }
        public DateTime? ToDate { get; set; }
        public string FormCode { get; set; }
        public short FormVariant { get; set; }
        public string SystemCode { get; set; }
        public string Module { get; set; }
        public short? Sequence { get; set; }
        public string TaxPayerNip { get; set; }
        public string TaxPayerName { get; set; }

        /// <summary>Taxpayer subject; setting it replaces the previous one among the subjects.</summary>
        public IDocumentSubject TaxPayer
        {
            get => taxPayer;
            set
            {
                if (taxPayer != null)
                    Subjects.Remove(taxPayer);
                taxPayer = value;
                if (value != null)
                    Subjects.Add(value);
            }
        }

        /// <summary>Official receipt (UPO); setting it replaces the previous one among the attachments.</summary>
        public IAttachment Upo
        {
            get => upo;
            set
            {
                if (upo != null)
                    Attachments.Remove(upo);
                upo = value;
                if (value != null)
                    Attachments.Add(value);
            }
        }

        public string HyperLink { get; set; }
        public string MetadataHyperLink { get; set; }
        public string SignedMetadataHyperLink { get; set; }
        public GateType GateType { get; set; }
        public string Authorization { get; set; }
        public JpkSubmittingPurpose SubmittingPurpose { get; set; }
        public string ReferenceNumber { get; set; }
        public bool IsGeneratingMetadata { get; set; }
        public bool IsSending { get; set; }
        public bool IsSent { get; set; }
        public bool IsUnsend { get; set; }
        public bool IsRejected { get; set; }
        public bool IsConfirmed { get; set; }
        public string RejectReason { get; set; }
        public int ErrorCode { get; set; }
        public string ErrorDescription { get; set; }
        public IIdentifier InternalStateId { get; set; }
        public IIdentifier SentById { get; set; }
        public DateTime? CreatedDate { get; set; }
        public DateTime? SentDate { get; set; }
        public DateTime? LastTrySentDate { get; set; }
        public DateTime? ConfirmationDate { get; set; }
        public Guid? EDeclarationGuid { get; set; }
        public DateTime? EDeclarationSentDate { get; set; }
        public DateTime? EDeclarationIsSendingDateLastTry { get; set; }
        public DateTime? EDeclarationIsGettingStatusesDateLastTry { get; set; }
        public string EDeclarationState { get; set; }

        /// <summary>Name of the report's file (of its hyperlink).</summary>
        public string FileName => System.IO.Path.GetFileName(HyperLink);
    }

    /// <summary>
    /// JPK_V7M/JPK_V7K report: a JPK report that also carries its period kind and whether it holds
    /// the declaration and the evidence part.
    /// </summary>
    public class JpkVat7Report : JpkReport
    {
        public JpkVat7Report() : base(new CIdentifier(DocumentsHierarchy.Types.Jpk.JpkVat7.Guid)) { }

        public JPKVAT7PreiodKind PeriodKind { get; set; }
        public bool ContainsDeclaration { get; set; }
        public bool ContainsEvidence { get; set; }
        public bool IsNaturalPerson { get; set; }
    }
}
