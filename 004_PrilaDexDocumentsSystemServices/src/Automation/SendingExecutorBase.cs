using System.Collections.Generic;
using PrilaDex.Documents;
using Symfonia.Common.Defs;

namespace PrilaDex.DocumentsSystem.Services.Automation
{
    /// <summary>
    /// Klasa bazowa wykorzystywana do zleceń wysyłki dokumentów.
    /// </summary>
    public abstract class BaseSendDocumentData : TwoElementContainer<IIdentifier, List<IAttachment>>, ISendingDocumentData
    {
        /// <summary>
        /// The attachment list is always created here, so AdditionalAttachments is never null; a
        /// null argument simply gives an empty list.
        /// </summary>
        protected BaseSendDocumentData(IIdentifier documentId, IEnumerable<IAttachment> additionalAttachments) :
            base(documentId, new List<IAttachment>())
        {
            // Items are copied into a new list, so later changes to the caller's collection do not
            // reach the queued task.
            if (additionalAttachments != null) Param2.AddRange(additionalAttachments);
        }

        #region ISendingDocumnetData Members

        /// <summary>
        /// Identyfikator dokumentu wysyłanego.
        /// </summary>
        public IIdentifier Id
        {
            get { return Param1; }
        }

        /// <summary>
        /// Załączniki dodatkowe do dokumentu.
        /// </summary>
        public IEnumerable<IAttachment> AdditionalAttachments
        {
            get { return Param2; }
        }
        #endregion
    }

    /// <summary>
    /// Klasa bazowa z nadawcą wykorzystywana do zleceń wysyłki dokumentów.
    /// </summary>
    public abstract class BaseSenderSendDocumentData : BaseSendDocumentData
    {
        private ISender sender;

        /// <summary>
        /// The sender is stored as given and is not checked here. A null sender is only rejected
        /// when the send executor runs the task.
        /// </summary>
        protected BaseSenderSendDocumentData(ISender sender, IIdentifier documentId, IEnumerable<IAttachment> additionalAttachments) :
            base(documentId, additionalAttachments)
        {
            this.sender = sender;
        }

        #region ISenderSendingDocumnetData Members

        /// <summary>
        /// Nadawca używany do wysyłki.
        /// </summary>
        public ISender Sender
        {
            get { return sender; }
        }
        #endregion
    }

    /// <summary>
    /// Klasa reprezentuje dane do wysyłki dokumentów.
    /// </summary>
    public sealed class SendDocumentData : BaseSendDocumentData
    {
        public SendDocumentData(IIdentifier documentId, IEnumerable<IAttachment> additionalAttachments) :
            base(documentId, additionalAttachments)
        {
        }
    }

    /// <summary>
    /// Klasa reprezentuje dane wymagane do wysyłki dokumentów z nadawcą.
    /// </summary>
    public sealed class SenderSendDocumentData : BaseSenderSendDocumentData, ISenderSendingDocumentData
    {
        public SenderSendDocumentData(ISender sender, IIdentifier documentId, IEnumerable<IAttachment> additionalAttachments) :
            base(sender, documentId, additionalAttachments)
        {
        }
    }
}
