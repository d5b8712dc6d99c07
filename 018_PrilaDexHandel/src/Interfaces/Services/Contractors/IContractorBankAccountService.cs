/*
 * Declares how bank account data for contractors and trade documents is read and checked. An
 * account number and name come either from two of the contractor's own fields or from the
 * contractor's marked account. KSeF account lists can be tested for a given entry or source.
 */
namespace PrilaDex.Handel.Interfaces.Services.Contractors
{
    using System.Collections.Generic;
    using PrilaDex.Handel.Interfaces.Metadata.DTO;
    using PrilaDex.Handel.Interfaces.Models;
    using Symfonia.PL.Common.eArchive.DTO.FA3.PlatnoscV3;

    public interface IContractorBankAccountService
    {
        (string bankAccountNumber, string bankAccountName) GetBankAccountNumberAndNameFromContractorOwnFields(int contractorId, int bankNumberOwnFieldId, int bankNameOwnFieldId);

        ContractorBankAccountDefaultToKsef GetBankAccountNumberAndNameFromContractorMarkedBankAccount(int contractorId);

        /// <summary>
        /// Tells whether bankAccountDetails is already in bankAccounts. The implementation decides
        /// how two entries are compared.
        /// </summary>
        bool IsListContainsBankAccount(List<TRachunekBankowyV3> bankAccounts, TRachunekBankowyV3 bankAccountDetails);

        bool IsListContainsSourceTypeBankAccount(ICollection<KsefBankAccount> bankAccounts, bool factorBankAccount, int source);

        /// <summary>
        /// The result is nullable, so callers must handle the case where no type number is
        /// returned.
        /// </summary>
        int? GetToKSefBankOwnAccountTypeNumber(int bankOwnAccount);

        /// <summary>
        /// readFromDb and isCorrected are passed as flags, and the document's accounts come back as
        /// a TRachunekBankowyV3 list.
        /// </summary>
        List<TRachunekBankowyV3> GetBankAccountsByKsefSettings(TradeBaseDocument tradeBaseDocument, bool readFromDb, bool isCorrected);
    }
}
