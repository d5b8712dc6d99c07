using System;
using System.Collections.Generic;
using System.ComponentModel;

namespace PrilaDex.Puchatek.AppClient
{
    /// <summary>Rights of the logged-on user in the exchange portal's module for the program (flags).</summary>
    [Flags]
    public enum UserPrivilege
    {
        None = 0,
        DownloadInvoices = 1,
        UploadInvoices = 2,
        ConfirmInvoices = 4,
        ArchiveInvoices = 8,
        ManageFiles = 16
    }

    /// <summary>An event in a document's life at the portal.</summary>
    public enum DocumentHistoryEntryType
    {
        Sending,
        Opening,
        Confirmation,
        Cancelling,
        ContentDeletion,
        Notification
    }

    /// <summary>The state of a document at the portal.</summary>
    public enum DocumentStatus
    {
        New,
        Closed,
        Rejected,
        Cancelled,
        Annulled
    }

    /// <summary>One event of a document's history at the portal: what happened, when and by whom.</summary>
    public class DocumentHistoryEntry
    {
        public DocumentHistoryEntryType EntryType { get; set; }
        public DateTime CreatedOn { get; set; }
        public string CreatedByLogin { get; set; }
    }

    /// <summary>A document kept by the portal: its identifier, sender and recipient, state and history.</summary>
    public class DocumentMetadata
    {
        public Guid UUID { get; set; }
        public string SenderNIP { get; set; }
        public string RecipientNIP { get; set; }
        public DocumentStatus Status { get; set; }
        public string RejectionReason { get; set; }
        public List<DocumentHistoryEntry> History { get; set; } = new List<DocumentHistoryEntry>();
        /// <summary>Name of the document's file at the portal.</summary>
        public string Name { get; set; }
        /// <summary>The note the sender added to the document.</summary>
        public string AdditionalNote { get; set; }
    }

    /// <summary>A period of a contractor's agreement with the portal to receive electronic invoices.</summary>
    public class Contract
    {
        public DateTime ValidFrom { get; set; }
        public DateTime? ValidTo { get; set; }
    }

    /// <summary>A period for which one side has put the other on its black list.</summary>
    public class BlackListPeriod
    {
        public DateTime FromDate { get; set; }
        public DateTime? ToDate { get; set; }
    }

    /// <summary>A package of extra documents bought for the portal account.</summary>
    public class PaymentPackage
    {
        /// <summary>Documents the package allows to send; null for a package without a limit.</summary>
        public int? DocumentsLimit { get; set; }
        public int DocumentsUsed { get; set; }
        public bool IsBonusPackage { get; set; }
        /// <summary>Last day of the package; null for one that does not expire.</summary>
        public DateTime? ValidTo { get; set; }
    }

    /// <summary>A contractor the account refuses documents from.</summary>
    public class BlackListItem
    {
    }

    /// <summary>The outcome of a portal call (valid result when Success).</summary>
    public class OperationResult<T> : IOperationResult<T>
    {
        public bool Success { get; set; }
        public string ErrorCode { get; set; }
        public string ErrorMessage { get; set; }
        public T Result { get; set; }
    }

    /// <summary>An asynchronous portal call has ended: its result, or its error, or that it was cancelled.</summary>
    public class AsyncCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs
    {
        public AsyncCompletedEventArgs(IOperationResult result, Exception error, bool cancelled, object userState)
            : base(error, cancelled, userState)
        {
            Result = result;
        }

        public IOperationResult Result { get; }
    }

    /// <summary>An asynchronous portal call returning a value has ended.</summary>
    public class AsyncCompletedEventArgs<T> : System.ComponentModel.AsyncCompletedEventArgs
    {
        public AsyncCompletedEventArgs(IOperationResult<T> result, Exception error, bool cancelled, object userState)
            : base(error, cancelled, userState)
        {
            Result = result;
        }

        public IOperationResult<T> Result { get; }
    }

    /// <summary>A call made by the client's background worker failed.</summary>
    public class BackgroundErrorEventArgs : EventArgs
    {
        public BackgroundErrorEventArgs(IOperationResult operationResult)
        {
            OperationResult = operationResult;
        }

        public IOperationResult OperationResult { get; }
    }

    /// <summary>The history of a document at the portal has changed.</summary>
    public class DocumentHistoryChangedEventArgs : EventArgs
    {
        public DocumentHistoryChangedEventArgs(DocumentMetadata documentMetadata)
        {
            DocumentMetadata = documentMetadata;
        }

        public DocumentMetadata DocumentMetadata { get; }
    }
}
