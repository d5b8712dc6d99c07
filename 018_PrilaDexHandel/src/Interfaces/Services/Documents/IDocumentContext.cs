namespace PrilaDex.Handel.Interfaces.Services.Documents
{
    using PrilaDex.Handel.BusinessLayer.Enums;
    using System;

    /// <summary>
    /// Identifies a document whether it is saved or not; DocumentGuid is always there even when
    /// DocumentId is null.
    /// </summary>
    public interface IDocumentContext
    {
        /// <summary>
        ///  Id of document. Could be null if document is transient.
        /// </summary>
        int? DocumentId { get;  }

        /// <summary>
        /// Unique document guid.
        /// </summary>
        Guid DocumentGuid { get; }

        /// <summary>
        /// Document category / type
        /// </summary>
        DocumentBaseTypeEnum DocumentCategory { get; }

        /// <summary>
        /// Document (base)number
        /// </summary>
        string DocumentNumber { get;}

        /// <summary>
        /// Document issue date
        /// </summary>
        DateTime? DocumentIssueDate { get;}
    }
}
