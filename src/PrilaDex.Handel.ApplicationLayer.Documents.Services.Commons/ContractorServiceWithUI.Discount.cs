// The rule of ContractorServiceWithUI that its part file calls and does not hold: when the discounts of a
// sale document may be recalculated for a new contractor (written after the same checks of ContractorService).
using PrilaDex.Handel.Interfaces.Metadata.DTO;

namespace PrilaDex.Handel.ApplicationLayer.Documents.Services.Commons
{
    public partial class ContractorServiceWithUI
    {
        /// <summary>
        /// Not for advance invoices, documents without positions, or invoices (base type 40) issued from a receipt.
        /// </summary>
        private bool CanRecalculateDiscount(SaleBaseDocument doc)
        {
            if (doc.IsAdvanceInvoice() || doc.DocumentPositions.Count <= 0)
            {
                return false;
            }

            return !(doc.BaseType.Value == 40 && doc.GetRelatedReceipt() != null);
        }
    }
}
