/*
 * Declares cost recalculation for a purchase document, with UI enabled unless withUI is false.
 */
using PrilaDex.Handel.Interfaces.Metadata.DTO;

namespace PrilaDex.Handel.Interfaces.Services.Documents
{
    public interface IRecalculateCostService
    {
        void Recalculate(PurchaseDocument doc, bool withUI = true);
    }
}
