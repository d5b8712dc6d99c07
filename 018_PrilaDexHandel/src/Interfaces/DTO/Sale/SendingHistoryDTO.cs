/*
 * Records one KSeF sending event for a document: when it happened, the document id and number, its
 * type and kind, a message severity and a description.
 */
using PrilaDex.Common.Metadata.API.DTO;
using Symfonia.PL.Common.eArchive.DTO;
using System;

namespace PrilaDex.Handel.Interfaces.DTO.Sale
{
    public class SendingHistoryDTO
        : ISendingHistoryDTO
    {
        public DateTime timestamp { get; set; }
        public int documentId { get; set; }
        public string documentNumber { get; set; }
        public KSeFSendingHistoryType type { get; set; }
        public KSeFSendingHistoryKind kind { get; set; }
        public MessageSeverity severity { get; set; }
        public string description { get; set; }
    }
}
