using System;
using PrilaDex.Documents;
using Symfonia.Common.Defs;

namespace PrilaDex.DocumentsSystem
{
    /// <summary>
    /// Foreign order (an order received from a contractor): its issuer, when and by whom it was received,
    /// its acceptance and its order data.
    /// </summary>
    public class ForeignOrder : Document, IForeignDocument, IAcceptable, IForeignOrder
    {
        public ForeignOrder() : base(new CIdentifier(DocumentsHierarchy.Types.Foreign.ForeignOrders.Guid)) { }

        public ForeignOrder(IDocument document) : base(document) { }

        public bool IsAccepted { get => GetBool(nameof(IsAccepted)); set => SetBool(nameof(IsAccepted), value); }
        /// <summary>Whether the document came from outside the program (a file or the portal).</summary>
        public bool IsFromOutside { get => GetBool(nameof(IsFromOutside)); set => SetBool(nameof(IsFromOutside), value); }
        public DateTime? ReceivedDate { get => GetDate(nameof(ReceivedDate)); set => SetDate(nameof(ReceivedDate), value); }
        /// <summary>The user who received (entered) the document.</summary>
        public IIdentifier ReceivedById { get => GetIdentifier(nameof(ReceivedById)); set => SetIdentifier(nameof(ReceivedById), value); }
        public IAttachment OrderData { get => GetAttachment(AttachmentType.Data); set => SetAttachment(AttachmentType.Data, value); }

        /// <summary>The contractor who issued the order; setting it replaces the previous one among the subjects.</summary>
        public IDocumentSubject Issuer { get => ContractorSubject; set => ContractorSubject = value; }

        /// <summary>An order has no rejection state, so its acceptance can always be cancelled (the wizard still asks the portal).</summary>
        public bool CanCancelAcceptation => true;
    }
}
