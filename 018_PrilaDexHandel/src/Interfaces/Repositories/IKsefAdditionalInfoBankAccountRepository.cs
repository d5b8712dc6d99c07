/*
 * Reads bank accounts for a document's KSeF additional info from several sources: the stored list,
 * document or contractor custom fields, the contractor's marked account, a chosen setting, the pay
 * registry, and factor accounts.
 */
using System.Collections.Generic;
using PrilaDex.Handel.BusinessLayer.Entities;
using PrilaDex.Handel.BusinessLayer.Enums;

namespace PrilaDex.Handel.Interfaces.Repositories
{
    public interface IKsefAdditionalInfoBankAccountRepository
    {
        /// <summary>
        /// readFromDb is optional and defaults to false.
        /// </summary>
        List<KsefAdditionalInfoBankAccountEntity> GetAdditionalInfoBankAccountsByDocumentId(int documentId, bool readFromDb = false);
        KsefAdditionalInfoBankAccountEntity GetAdditionalInfoBankAccountForDocumentCustomField(int documentId);
        KsefAdditionalInfoBankAccountEntity GetAdditionalInfoBankAccountBySetting(int documentId, KsefAdditionalSettingsBankAccountsEnum setting);
        KsefAdditionalInfoBankAccountEntity GetAdditionalInfoBankAccountForContractorCustomField(int documentId);
        KsefAdditionalInfoBankAccountEntity GetAdditionalInfoBankAccountForContractorMarkedBankAccount(int documentId);
        List<KsefAdditionalInfoBankAccountEntity> GetAdditionalInfoBankAccountsFromPayRegistry(int documentId);
        List<KsefAdditionalInfoBankAccountEntity> GetAdditionalInfoFactorBankAccountsByDocumentId(int documentId);

    }
}
