/*
 * Declares bonus corrections. A bonus correction sale document is built from BonusCorrectionParams
 * and the selected document ids, and a maximum discount is computed over given documents. A period
 * field can be read by name and as a string wrapper on a document.
 */
namespace PrilaDex.Handel.Interfaces.Services.Documents
{
    using System.Collections.Generic;
    using PrilaDex.Common.Metadata.API.DTO;
    using PrilaDex.Common.Metadata.API.Services;
    using PrilaDex.Handel.Interfaces.DBO.Documents;
    using PrilaDex.Handel.Interfaces.Metadata.DTO;

    public interface IBonusCorrectionService
    {
        decimal GetMaxDiscountValue(IList<SaleDocumentDBO> documents, BonusCorrectionParams bonusCorrection);

        SaleDocument CreateBonusCorrection(ExecuteOperationArgs operationArgs, BonusCorrectionParams data, IList<int> selectedDocumentIds);

        string PeriodFieldName { get; }

        ISimpleTypeWrapper<string> GetPeriodField(SaleDocument document);
    }
}
