/*
 * One entry in a document's KSeF sending history: when it happened, which document by id and
 * number, the entry type and kind, its message severity and a description.
 */
using PrilaDex.Common.Metadata.API.DTO;
using Symfonia.PL.Common.eArchive.DTO;
using System;
using System.Runtime.InteropServices.WindowsRuntime;

namespace PrilaDex.Handel.Interfaces.DTO.Sale
{
    public interface ISendingHistoryDTO
    {
        DateTime timestamp { get; set; }
        Int32 documentId { get; set; }
        string documentNumber { get; set; }
        KSeFSendingHistoryType type { get; set; }
        KSeFSendingHistoryKind kind { get; set; }
        MessageSeverity severity { get; set; }
        string description { get; set; }
    }
}
