using System;

namespace PrilaDex.DocumentsSystem
{
    /// <summary>
    /// Record of a document sent to the exchange portal: the local document, its portal identifier,
    /// when it was sent and by whom, and the date of the latest portal event read for it.
    /// </summary>
    [Serializable]
    public class PoohSendingInfo
    {
        public PoohSendingInfo(int documentId, Guid documentPoohId, DateTime sendingDate, DateTime? lastEventDate, int userId)
        {
            DocumentId = documentId;
            DocumentPoohId = documentPoohId;
            SendingDate = sendingDate;
            LastEventDate = lastEventDate;
            UserId = userId;
        }

        public int DocumentId { get; }
        public Guid DocumentPoohId { get; }
        public DateTime SendingDate { get; }
        public DateTime? LastEventDate { get; set; }
        public int UserId { get; }
    }
}
