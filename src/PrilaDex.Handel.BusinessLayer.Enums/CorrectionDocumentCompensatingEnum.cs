// Part of the trade business layer (PrilaDex.Handel.*) that no part of the first commit holds;
// written from its caller (001 EArchiveInvoiceV2Service) and from the correction services that set
// a correction's rows (001 CorrectionDocService: the compensating row 1, the corrected row 0).
namespace PrilaDex.Handel.BusinessLayer.Enums
{
    /// <summary>A correction row's Compensation: the row as it stands after the correction, or the row that compensates (reverses) the corrected one.</summary>
    public enum CorrectionDocumentCompensatingEnum
    {
        ToBeCompensated = 0,
        Compensating = 1
    }
}
