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
    public class JpkReport : IJpkReport
    {
        private readonly List<IAttachment> attachments = new List<IAttachment>();
        private readonly List<IDocumentSubject> subjects = new List<IDocumentSubject>();
        private IDocumentSubject taxPayer;
        private IAttachment upo;

        public JpkReport() : this(new CIdentifier(Guid.NewGuid())) { }

        public JpkReport(IIdentifier id)
        {
            Id = id;
        }

        public IIdentifier Id { get; set; }
        public virtual IIdentifier TypeId => new CIdentifier(DocumentsHierarchy.Types.Jpk.Guid);

        public IDocumentsType DocumentsType
        {
            get
            {
                IDocumentsType type;
                FDocumentsTypes.GetDocumentsType(TypeId, out type);
                return type;
            }
        }

        public string Number { get; set; }
        public DateTime? IssueDate { get; set; }
        public string Description { get; set; }
        public Guid? PoohDocumentUUID { get; set; }
        public List<IAttachment> Attachments => attachments;
        public List<IDocumentSubject> Subjects => subjects;

        public void AddAttachment(IAttachment attachment) => attachments.Add(attachment);
        public void RemoveAttachment(IAttachment attachment) => attachments.Remove(attachment);
        public void AddSubject(IDocumentSubject subject) => subjects.Add(subject);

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
                    subjects.Remove(taxPayer);
                taxPayer = value;
                if (value != null)
                    subjects.Add(value);
            }
        }

        /// <summary>Official receipt (UPO); setting it replaces the previous one among the attachments.</summary>
        public IAttachment Upo
        {
            get => upo;
            set
            {
                if (upo != null)
                    attachments.Remove(upo);
                upo = value;
                if (value != null)
                    attachments.Add(value);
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
    }

    /// <summary>
    /// JPK_V7M/JPK_V7K report: a JPK report that also carries its period kind and whether it holds
    /// the declaration and the evidence part.
    /// </summary>
    public class JpkVat7Report : JpkReport
    {
        public JpkVat7Report() { }

        public JpkVat7Report(IIdentifier id) : base(id) { }

        public override IIdentifier TypeId => new CIdentifier(DocumentsHierarchy.Types.Jpk.JpkVat7.Guid);

        public JPKVAT7PreiodKind PeriodKind { get; set; }
        public bool ContainsDeclaration { get; set; }
        public bool ContainsEvidence { get; set; }
        public bool IsNaturalPerson { get; set; }
    }
}
