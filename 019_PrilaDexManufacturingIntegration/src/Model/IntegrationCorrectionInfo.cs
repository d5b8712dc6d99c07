/*
 * Holds correction bookkeeping: the document being corrected, which is fixed at construction, plus
 * a settable Id and last correction id, defaulting to -1.
 */
namespace PrilaDex.Manufacturing.Integration.Model
{
    public class IntegrationCorrectionInfo
    {
        public IntegrationCorrectionInfo(int correctionToDocumentId, int lastCorrectionId = -1)
        {
            CorrectionToDocumentId = correctionToDocumentId;
            LastCorrectionId = lastCorrectionId;
        }

        public int LastCorrectionId { get; set; } = -1;
        public int Id { get; set; }

        public int CorrectionToDocumentId { get; }
    }
}
