using System;
using System.Collections.Generic;
using System.Linq;
using PrilaDex.Documents;
using Symfonia.Common.Defs;

namespace PrilaDex.DocumentsSystem
{
    /// <summary>
    /// Own sales document (invoice): electronic or paper, its signing (the XML or PDF to sign and the signed content
    /// as its data, visualisation and electronic attachments), sending and cancelling.
    /// </summary>
    public class SaleDocument : Document, ISaleDocument, ICommercialDocument, ISendableDocumentWithEffort, IExternalStatable
    {
        public SaleDocument() : base(new CIdentifier(DocumentsHierarchy.Types.Own.SaleDocuments.Guid)) { }

        public SaleDocument(IDocument document) : base(document) { }

        public bool IsElectronic { get => GetBool(nameof(IsElectronic)); set => SetBool(nameof(IsElectronic), value); }
        public bool IsCanceled { get => GetBool(nameof(IsCanceled)); set => SetBool(nameof(IsCanceled), value); }
        public bool IsSigned { get => GetBool(nameof(IsSigned)); set => SetBool(nameof(IsSigned), value); }
        public IIdentifier SignedById { get => GetIdentifier(nameof(SignedById)); set => SetIdentifier(nameof(SignedById), value); }
        public bool IsSent { get => GetBool(nameof(IsSent)); set => SetBool(nameof(IsSent), value); }
        public DateTime? SentDate { get => GetDate(nameof(SentDate)); set => SetDate(nameof(SentDate), value); }
        public IAttachment InvoiceData { get => GetAttachment(AttachmentType.Data); set => SetAttachment(AttachmentType.Data, value); }
        public IAttachment SignablePdfContent { get => GetAttachment(AttachmentType.Visualisation); set => SetAttachment(AttachmentType.Visualisation, value); }
        public IAttachment SignableXmlContent { get => GetAttachment(AttachmentType.Data); set => SetAttachment(AttachmentType.Data, value); }
        public IAttachment SignedContent { get => GetAttachment(AttachmentType.Electronic); set => SetAttachment(AttachmentType.Electronic, value); }
        public IIdentifier InternalStateId { get => GetIdentifier(nameof(InternalStateId)) ?? new CIdentifier(); set => SetIdentifier(nameof(InternalStateId), value); }
        public IIdentifier SentById { get => GetIdentifier(nameof(SentById)); set => SetIdentifier(nameof(SentById), value); }
        public bool IsSendingCommissioned { get => GetBool(nameof(IsSendingCommissioned)); set => SetBool(nameof(IsSendingCommissioned), value); }
        public DateTime? LastTrySentDate { get => GetDate(nameof(LastTrySentDate)); set => SetDate(nameof(LastTrySentDate), value); }
        public IIdentifier ExternalStateId { get => GetIdentifier(nameof(ExternalStateId)) ?? new CIdentifier(); set => SetIdentifier(nameof(ExternalStateId), value); }
        public IIdentifier CancelingStateId { get => GetIdentifier(nameof(CancelingStateId)) ?? new CIdentifier(); set => SetIdentifier(nameof(CancelingStateId), value); }
        /// <summary>The document kind (an element of the kinds dictionary).</summary>
        public IIdentifier KindId { get => GetIdentifier(nameof(KindId)); set => SetIdentifier(nameof(KindId), value); }
        public IAttachment Invoice { get => GetAttachment(AttachmentType.Visualisation); set => SetAttachment(AttachmentType.Visualisation, value); }
        /// <summary>The attachments added to the document to go along with it.</summary>
        public List<IAttachment> FixedSendingAttachments => Attachments.Where(a => a.Type == AttachmentType.Additional).ToList();

        /// <summary>The contractor the invoice is issued to (among the subjects).</summary>
        public IDocumentSubject Recipient => ContractorSubject;

        /// <summary>
        /// Whether the documents system may remove the invoice itself: no client application (the one that
        /// issued it or one that imported it) has marked it as its own.
        /// </summary>
        public bool Possible2Remove() => !Services.FClientDocuments.IsDocumentImportedByAnyone(Id.IntId);
    }

    /// <summary>
    /// Purchase document (a contractor's invoice): electronic or paper, its issuer, its verification, its acceptance
    /// or rejection, and its state in the books.
    /// </summary>
    public class PurchaseDocument : Document, IPurchaseDocument, IAcceptable, IRejectable, IImportableDocument, IExternalStatable
    {
        public PurchaseDocument() : base(new CIdentifier(DocumentsHierarchy.Types.Foreign.PurchaseDocuments.Guid)) { }

        public PurchaseDocument(IDocument document) : base(document) { }

        /// <summary>When the document was received.</summary>
        public DateTime? ReceivedDate { get => GetDate(nameof(ReceivedDate)); set => SetDate(nameof(ReceivedDate), value); }

        public bool IsElectronic { get => GetBool(nameof(IsElectronic)); set => SetBool(nameof(IsElectronic), value); }
        public bool IsVerified { get => GetBool(nameof(IsVerified)); set => SetBool(nameof(IsVerified), value); }
        public bool IsAccepted { get => GetBool(nameof(IsAccepted)); set => SetBool(nameof(IsAccepted), value); }
        public bool IsRejected { get => GetBool(nameof(IsRejected)); set => SetBool(nameof(IsRejected), value); }
        /// <summary>Whether the document came from outside the program (a file or the portal).</summary>
        public bool IsFromOutside { get => GetBool(nameof(IsFromOutside)); set => SetBool(nameof(IsFromOutside), value); }
        public IIdentifier InternalStateId { get => GetIdentifier(nameof(InternalStateId)) ?? new CIdentifier(); set => SetIdentifier(nameof(InternalStateId), value); }
        public IAttachment OriginalDocument { get => GetAttachment(AttachmentType.Electronic); set => SetAttachment(AttachmentType.Electronic, value); }
        public IAttachment InvoiceData { get => GetAttachment(AttachmentType.Data); set => SetAttachment(AttachmentType.Data, value); }
        public IIdentifier ReceivedById { get => GetIdentifier(nameof(ReceivedById)); set => SetIdentifier(nameof(ReceivedById), value); }

        /// <summary>The contractor who issued the document; setting it replaces the previous one among the subjects.</summary>
        public IDocumentSubject Issuer { get => ContractorSubject; set => ContractorSubject = value; }

        /// <summary>The document kind (an element of the kinds dictionary).</summary>
        public IIdentifier KindId { get => GetIdentifier(nameof(KindId)); set => SetIdentifier(nameof(KindId), value); }

        /// <summary>The id the document had where it was imported from (its foreign id).</summary>
        public Guid OriginalDocumentId
        {
            get { string value = GetString(nameof(OriginalDocumentId)); return value == null ? Guid.Empty : new Guid(value); }
            set => SetString(nameof(OriginalDocumentId), value == Guid.Empty ? null : value.ToString());
        }
        public IAttachment Visualisation { get => GetAttachment(AttachmentType.Visualisation); set => SetAttachment(AttachmentType.Visualisation, value); }
        /// <summary>Status zewnętrzny (papierowy, elektroniczny ...).</summary>
        public IIdentifier ExternalStateId { get => GetIdentifier(nameof(ExternalStateId)) ?? new CIdentifier(); set => SetIdentifier(nameof(ExternalStateId), value); }

        /// <summary>Acceptance can be cancelled unless the document has been rejected since.</summary>
        public bool CanCancelAcceptation => !IsRejected;

        /// <summary>Rejection can be cancelled unless the document has been accepted since.</summary>
        public bool CanCancelRejection => !IsAccepted;
    }
}
