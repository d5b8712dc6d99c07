/*
 * Contract that maps tax categories between id and name. It also finds a position's category id,
 * which may be null, either from a full or light trade position with its document or from raw
 * VAT-rate and document-type values.
 */
using PrilaDex.Handel.Interfaces.Metadata.DTO;
using PrilaDex.Handel.BusinessLayer.Entities;

namespace PrilaDex.Handel.Interfaces.Services.Documents
{
    public interface ITaxCategoryService
    {
        string GetTaxCategoryName(int taxCategoryId);
        int? GetTaxCategoryIdFromName(string taxCategoryName);
        int? GetTaxCategoryId(TradeBasePosition pos, BaseDocument doc);
        int? GetTaxCategoryId(TradeBasePositionLight pos, BaseDocument doc);
        int? GetTaxCategoryId(int vatRateId, string documentTypeShortcut, bool isElementOfSet, bool oo);
    }
}
