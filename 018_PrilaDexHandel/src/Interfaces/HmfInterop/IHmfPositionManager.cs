/*
 * Declares position-level operations: extra pricing and currency-rate requests for article id
 * arrays passed with explicit counts, plus lookups from a department to an inventory id and from
 * document-type data to a VAT register id.
 */
using System;

namespace PrilaDex.Handel.Interfaces.HmfInterop
{
    public interface IHmfPositionManager
    {
        bool PositionExtraPricing(int[] articleId, int articleIdCount, int contractorId, int departmentId);

        void AskForProductCurrencyRate(DateTime date, int priceTypeId, int[] articleId, int articleIdCount);

        int GetInventoryIdFromDepartmentId(int departmentId);

        int GetVatRegisterIdFromDocumentTypeCode(bool saleDocument, string documentTypeCode, int VatRateId, bool ReverseCharge);
    }
}
