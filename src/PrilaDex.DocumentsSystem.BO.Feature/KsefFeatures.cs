using System;

namespace PrilaDex.DocumentsSystem.BO.Feature
{
    /// <summary>
    /// The KSeF attributes of an e-invoice read from its XML: its status in KSeF, the date KSeF gave it, its KSeF
    /// number and the guid of its e-archive copy.
    /// </summary>
    public class KsefFeatures
    {
        public KsefFeatures(string ksefStatus, DateTime? ksefIssueDate, string ksefNumber, string eArchiveGuid)
        {
            KsefStatus = ksefStatus;
            KsefIssueDate = ksefIssueDate;
            KsefNumber = ksefNumber;
            EArchiveGuid = eArchiveGuid;
        }

        public string KsefStatus { get; }
        public DateTime? KsefIssueDate { get; }
        public string KsefNumber { get; }
        public string EArchiveGuid { get; }
    }
}
