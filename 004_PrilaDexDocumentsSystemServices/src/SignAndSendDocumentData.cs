/*
 * Carries the input for a job that signs a document and then sends it. The sender, document
 * identifier and extra attachments go to the base class, while this class keeps the signing form
 * and the signature-selection mode. Both are fixed at construction and exposed read-only through
 * Sign and Selection, since neither has a setter.
 */
using Symfonia.Common.Defs;
using System;
using System.Collections.Generic;

namespace PrilaDex.DocumentsSystem.Services
{
    /// <summary>
    /// Dane dla automatu wysyłającego dokument.
    /// </summary>
    [Serializable]
    public class SignAndSendDocumentData : PrilaDex.DocumentsSystem.Services.Automation.BaseSenderSendDocumentData, ISenderSendingDocumentData, ISendingDocumentData, ISignable
    {
        /// <summary>
        /// Stored exactly as passed to the constructor, with no null check, and never reassigned
        /// afterwards.
        /// </summary>
        ISign sign;
        PrilaDex.SigningSelection selection;

        /// <summary>
        /// Konstruktor.
        /// </summary>
        /// <param name="documentId">Id dokumentu</param>
        /// <param name="sender">Formularz Wysyłki</param>
        /// <param name="sign">Formularz podpisania</param>
        /// <param name="signingSelection">Formularz wybierania podpisów</param>
        /// <param name="additionalAttachments">Załączniki</param>
        public SignAndSendDocumentData(
            IIdentifier documentId,
            ISender sender,
            ISign sign,
            SigningSelection signingSelection,
            IEnumerable<PrilaDex.Documents.IAttachment> additionalAttachments)
            : base(sender, documentId, additionalAttachments)
        {
            this.sign = sign;
            this.selection = signingSelection;
        }

        /// <summary>
        /// Returns the stored signing form unchanged, so it is null if the caller passed null.
        /// </summary>
        public ISign Sign
        {
            get { return this.sign; }
        }

        public SigningSelection Selection
        {
            get { return this.selection; }
        }
    }
}
