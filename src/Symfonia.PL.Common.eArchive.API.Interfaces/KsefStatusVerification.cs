using Symfonia.PL.Common.eArchive.DTO;

namespace Symfonia.PL.Common.eArchive.API.Interfaces
{
    /// <summary>
    /// Stand-in for the e-archive service's rules on a document's KSeF state (the vendor's KSeF gateway,
    /// which is not here). A document in state None has not gone to KSeF: it may be edited and corrected.
    /// Any other state is the gateway's, which it cannot judge: the document counts as sent, not final, and
    /// editing or correcting it is left to the caller's refusal or question.
    /// </summary>
    public class KsefStatusVerification : IKsefStatusVerification
    {
        public bool IsDocumentIsSend(KSeFInvoiceState state) => state != KSeFInvoiceState.None;

        public bool IsFinalStatus(KSeFInvoiceState state) => false;

        public bool IsAllowedToEditDocument(KSeFInvoiceState state) => state == KSeFInvoiceState.None;

        public bool IsAllowedToEditExportedDocument(KSeFInvoiceState state) => state == KSeFInvoiceState.None;

        public bool IsAllowedToCorrectDocument(KSeFInvoiceState state) => state == KSeFInvoiceState.None;
    }
}
