/*
 * Purchase rules added on top of the trade document service: the taxpayer registry checkbox, the
 * register date, cost validation for a position, and whether the payment deadline counts from the
 * received date.
 */
using System;
using PrilaDex.Handel.Interfaces.Metadata.DTO;

namespace PrilaDex.Handel.Interfaces.Metadata.Services
{
    public interface IPurchaseBaseDocumentBusinessService : ITradeBaseDocumentBusinessService
    {
        void UpdateTaxpayerRegistryCheckbox(PurchaseBaseDocument doc);

        DateTime? GetInRegisterDate(PurchaseDocument doc);

        void ValidatePositionCost(PurchasePosition pos);

        bool IsPaymentDeadlineBasedOnReceivedDate();

        bool IsCostValid(decimal posCostPLN, decimal posInventoryValueSum, bool isService);
    }
}
