/*
 * Sale rules added on top of the trade document service: validating a sale document, setting split
 * payment, and checking whether the payment deadline counts from the issue date.
 */
using PrilaDex.Common.Metadata.API.DTO;
using PrilaDex.Handel.Interfaces.Metadata.DTO;
using DataValidationResult = PrilaDex.Common.Metadata.API.DTO.DataValidationResult;

namespace PrilaDex.Handel.Interfaces.Metadata.Services
{
    public interface ISaleBaseDocumentBusinessService : ITradeBaseDocumentBusinessService
    {
        DataValidationResult Validate(SaleBaseDocument saleDocument);

        void SetSplitPayment(SaleBaseDocument doc);

        bool IsPaymentDeadlineBasedOnIssueDate(SaleBaseDocument doc);
    }
}
