using System;
using System.Threading.Tasks;
using PrilaDex.Common.Metadata.API.DTO;
using Symfonia.PL.Common.eArchive.DTO;

namespace Symfonia.PL.Common.eArchive.API.Interfaces
{
    /// <summary>The history of sending a document to KSeF and to the file hub.</summary>
    public interface IKsefSendingHistoryService
    {
        void InsertIntoSendingHistory(DateTime timestamp, int documentId, KSeFSendingHistoryType type, KSeFSendingHistoryKind kind,
            MessageSeverity severity, string description);

        bool IsSendingHistoryContainsSuccessfulSendOfAttachmentForFileHub(int documentId, string fileName);

        bool IsSendingHistoryContainsSuccessfulSendOfFileHubShare(int documentId);
    }

    /// <summary>
    /// Runs a named operation of the e-archive service (KSeF, the file hub, the SoD cloud) with its
    /// arguments; the service is an outside one, handed in by the host.
    /// </summary>
    public interface IeArchiveOperationService
    {
        Task<TResult[]> ExecuteOperationAsync<TResult, TArgs>(string operationName, TArgs args);
    }
}

namespace Symfonia.PL.Common.eArchive.API.DTO
{
    /// <summary>The result of an operation of the e-archive service: its data, of the operation's type.</summary>
    public class ExecuteOperationResult
    {
        public object ResultData { get; set; }
    }
}
