using System;
using System.Linq;
using PrilaDex.Documents;
using Symfonia.Common.Defs;

namespace PrilaDex.DocumentsSystem
{
    /// <summary>
    /// Agreement with a contractor on sending electronic invoices: its period, direction and source, the recipient
    /// (the contractor among the document's subjects) with the address for the invoices, and its state (active,
    /// objection, confirmed, sent, signed). The text to sign is the document's data (XML) or visualisation (PDF)
    /// attachment, the signed text its electronic attachment.
    /// </summary>
    public class SendingInvoicesAgreement : Document, ISendingInvoicesAgreement
    {
        public SendingInvoicesAgreement()
            : base(new CIdentifier(DocumentsHierarchy.Types.Others.SendingInvoicesAgreements.Guid))
        {
        }

        public SendingInvoicesAgreement(IDocument document) : base(document)
        {
        }

        public DateTime? ValidFromDate { get => GetDate(nameof(ValidFromDate)); set => SetDate(nameof(ValidFromDate), value); }
        public DateTime? ValidToDate { get => GetDate(nameof(ValidToDate)); set => SetDate(nameof(ValidToDate), value); }
        public IIdentifier AgreementDirectionId { get => GetIdentifier(nameof(AgreementDirectionId)); set => SetIdentifier(nameof(AgreementDirectionId), value); }
        public IIdentifier AgreementSourceId { get => GetIdentifier(nameof(AgreementSourceId)); set => SetIdentifier(nameof(AgreementSourceId), value); }
        public string RecipientEmail { get => GetString(nameof(RecipientEmail)); set => SetString(nameof(RecipientEmail), value); }
        public string ConcludePlace { get => GetString(nameof(ConcludePlace)); set => SetString(nameof(ConcludePlace), value); }
        public bool IsActive { get => GetBool(nameof(IsActive)); set => SetBool(nameof(IsActive), value); }
        public bool IsObjection { get => GetBool(nameof(IsObjection)); set => SetBool(nameof(IsObjection), value); }
        public bool IsConfirmed { get => GetBool(nameof(IsConfirmed)); set => SetBool(nameof(IsConfirmed), value); }
        public bool IsSent { get => GetBool(nameof(IsSent)); set => SetBool(nameof(IsSent), value); }
        public bool IsSigned { get => GetBool(nameof(IsSigned)); set => SetBool(nameof(IsSigned), value); }
        public IIdentifier SignedById { get => GetIdentifier(nameof(SignedById)); set => SetIdentifier(nameof(SignedById), value); }
        public IIdentifier SentById { get => GetIdentifier(nameof(SentById)); set => SetIdentifier(nameof(SentById), value); }

        /// <summary>The contractor the agreement is made with; setting it replaces the previous one among the subjects.</summary>
        public IDocumentSubject Recipient
        {
            get => Subjects.FirstOrDefault(s => s.Kind == SubjectKind.Contractor || s.Kind == SubjectKind.ContractorSubject);
            set
            {
                IDocumentSubject old = Recipient;
                if (old != null)
                    Subjects.Remove(old);
                if (value != null)
                    AddSubject(value);
            }
        }

        public IAttachment SignablePdfContent { get => GetAttachment(AttachmentType.Visualisation); set => SetAttachment(AttachmentType.Visualisation, value); }
        public IAttachment SignableXmlContent { get => GetAttachment(AttachmentType.Data); set => SetAttachment(AttachmentType.Data, value); }
        public IAttachment SignedContent { get => GetAttachment(AttachmentType.Electronic); set => SetAttachment(AttachmentType.Electronic, value); }

        /// <summary>
        /// A copy of the agreement; as a new document (<paramref name="asNew"/>) it gets an identifier of its own, so
        /// that it is saved beside the original (an agreement split in two).
        /// </summary>
        public SendingInvoicesAgreement(IDocument document, bool asNew) : base(document)
        {
            if (asNew)
                Id = new CIdentifier(Guid.NewGuid());
        }
    }
}
