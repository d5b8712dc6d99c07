using System;

namespace PrilaDex.JPK.ApplicationLayer.Domain
{
    /// <summary>
    /// What the tax gateway answered to a sent JPK report: the reference number it was given (none when it was
    /// not taken), the gateway's status code with its description and details, and when it was sent.
    /// </summary>
    public class JpkReportState
    {
        public string ReferenceNumber { get; set; }
        public int Code { get; set; }
        public string Description { get; set; }
        public string Details { get; set; }
        public DateTime? SentDate { get; set; }
    }
}
