// Part of the trade business layer (PrilaDex.Handel.*) that no part of the first commit holds;
// written from its callers and from the Handel DAL mappings.
namespace PrilaDex.Handel.BusinessLayer.Documents
{
    /// <summary>
    /// Which positions a group correction changes (GroupCorrection.CorrectionType): those of one
    /// product, of one VAT rate, of one corrected document, or all of them.
    /// </summary>
    public enum GroupCorrectionKind
    {
        Product = 1,
        VatRate = 2,
        CorrectedDocument = 3,
        Document = CorrectedDocument,
        AllPositions = 4
    }
}
