/*
 * Handles a document-wide discount: validating a value with an error message, reading the current
 * limit, currency and discount, and applying an amount or a percentage to positions.
 */
namespace PrilaDex.Handel.Interfaces.ViewModels.Documents
{
    public interface ISetDocumentDiscountViewModel
    {
        bool VerifyDiscountValue(decimal discount, bool isPercentageDiscount, out string messageError);
        bool GetPositionsDiscountParam(out decimal maxDiscount, out string discountCurrency, out decimal discount);
        void SetPositionsDiscount(decimal discount, bool discountPercent);
    }
}
