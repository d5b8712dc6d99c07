/*
 * Declares contractor operations on documents. These change the contractor, replace the receiver
 * or non-payer from old and new nullable ids, and copy address data onto an inventory document.
 * They also read and display bank accounts.
 */
namespace PrilaDex.Handel.Interfaces.Services.Documents
{
    using PrilaDex.Common.Metadata.API.DTO;
    using PrilaDex.Handel.Interfaces.Metadata.DTO;

    public interface IContractorService
    {
        OperationResult ChangeContractor(ChangeContractorParams contractorParams);

        void SetContractorAddressData(InventoryDocument doc);

        int GetBankAccountId(int contractorId);

        void DisplayContractorBankAccounts(int contractorId);

        void ChangeReceiver(int? oldReceiverId, int? newReceiverId, TradeBaseDocument doc);

        void ChangeNonPayerContractor(int? oldNonPayerContractorId, int? newNonPayerContractorId, TradeBaseDocument doc);

        /// <summary>
        /// Lets callers learn beforehand whether changing the contractor on this document is a
        /// long-running operation.
        /// </summary>
        bool IsContractorChangeLongRunningOperation(BaseDocument doc);
    }
}
